/*
 * Runs a drag-to-join puzzle: parts carrying numbered tiles are dragged until each tile meets its
 * twin, and around it sits the currency, red-packet, sign-in, prompt and ad UI. Awake finds the UI
 * objects and registers event listeners. Start asks for the client config, and the first
 * RefreshAllUICallBack starts the loading chain: LoadLevelList, StartUpdateAllBundle, LoadBundles,
 * LoadABs, DownloadLevelRes, OnLoadBundlesComplete, ResetModel, InitMap. Update turns pointer
 * input into drags; on release CheckMove and TileMoveTo2 tween parts together, and CheckSuccess
 * ends with PlaySuccessAnimation reporting the win. Shared state ties these together:
 * tileMovePartList blocks input while tweens run, isSuccess blocks the buttons, and
 * tileDistanceArray holds one distance per tile pair, indexed by the tile's numName minus one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using Jacovone.AssetBundleMagic;

public class GameMain : MonoBehaviour {

    /// <summary>
    /// Singleton reference set in Awake; GetInstance returns null until Awake has run.
    /// </summary>
    static GameMain instance = null;

    public Camera mainCam;
    public Canvas mainCanvas;
    public Image testImage;
    public Text errorText;

    /// <summary>
    /// True until the first bundle load finishes. While true, RefreshGameData takes the stage from
    /// the server and OnLoadBundlesComplete builds the first model and closes the loading UI; after
    /// that, both skip those steps.
    /// </summary>
    bool isFastLoad = true;
    bool isAudio = true;
    bool isVibrator = true;
    /// <summary>
    /// Root object of the current puzzle. ResetModel destroys and recreates it, and CheckSuccess in
    /// lockDonePart mode counts its children.
    /// </summary>
    GameObject model;

    /// <summary>
    /// Offset from pointer to part at press time; only the nomal drag mode reads it.
    /// </summary>
    private Vector3 offset;
    bool isDragging = false;
    /// <summary>
    /// Set by CheckSuccess once the puzzle is complete and cleared by ResetModel; every click
    /// handler and the mouse-down branch return early while it is true.
    /// </summary>
    bool isSuccess = false;
    /// <summary>
    /// Every Tile under the model, collected in InitMap and scanned pairwise to link twins.
    /// </summary>
    Tile[] tileArray;
    /// <summary>
    /// One tile per numbered pair, stored at numName minus one, so its length is half of tileArray;
    /// PlayPrompt walks it in order.
    /// </summary>
    Tile[] mainTileArray;
    /// <summary>
    /// Tiles under the part just released, refilled on each CheckMove call.
    /// </summary>
    Tile[] dragTileArray;
    /// <summary>
    /// Last measured distance of each pair, indexed by numName minus one and reset to 100 in
    /// InitMap; nomal mode counts the puzzle complete when every entry is below TILE_DISTANCE_MIN.
    /// </summary>
    float[] tileDistanceArray;
    /// <summary>
    /// Duration in seconds of each snapping tween in TileMoveTo2.
    /// </summary>
    float moveTime = 0.05f;
    /// <summary>
    /// Snap radius: a released pair closer than this (but not already joined) is pulled together.
    /// InitMap replaces the default with the level's suction value.
    /// </summary>
    float tile_distance = Constant.TILE_DISTANCE_MAX;
    /// <summary>
    /// 第几关
    /// </summary>
    int stage = 1;
    /// <summary>
    /// 没有进入新的包之前显示的游戏关卡数 , 需要本地日志记录
    /// </summary>
    int level = 1;

    /// <summary>
    /// Sent as version_code in the config request and compared with the "version" field in
    /// LoadGameConfig.
    /// </summary>
    static int version = 3;

    static int load_how_level = 5;
    static int level_max = 305;

    /// <summary>
    /// 预加载几关
    /// </summary>
    static int load_advance_level = 2;
    /// <summary>
    /// 预加载几级以下的图片存储到本地，1s加载一个
    /// </summary>
    int prestoreLevel = 1;

    /// <summary>
    /// Overwritten by the config field full_video_duration; Update only accumulates adTime while
    /// this is positive.
    /// </summary>
    static float NEXT_LEVEL_AD_INTERVAL_TIME = 40;
    public static int AD_FULL_VIDEO_SPLASH_STAGE = -1;
    public static int AD_FULL_VIDEO_SPLASH_STAGE_START = -1;
    [HideInInspector]
    public int withdrawStage = 5;
    /// <summary>
    /// Parts with a snapping tween still running. While it is non-empty, presses, drags and prompts
    /// are ignored, which stops a part from being moved twice at once.
    /// </summary>
    List<GameObject> tileMovePartList = new List<GameObject>();
    bool canShowFullVideoAd = true;
    /// <summary>
    /// nomal moves single parts and can chain further snaps; lockDonePart moves the whole merged
    /// group found by Constant.GetTopPart, records joined pairs in lockPartList and merges them.
    /// </summary>
    enum GameMode
    {
        nomal,
        lockDonePart
    }
    /// <summary>
    /// Starts as lockDonePart, which selects the group-moving branches in Update, CheckMove,
    /// TileMoveTo2 and CheckSuccess.
    /// </summary>
    GameMode GameModeState = GameMode.lockDonePart;
    [HideInInspector]
    public bool isSetting = true;

    [HideInInspector]
    public GameObject numInfo;
    GameObject gameMenu;
    GameObject onlineREGroup;
    GameObject btnGroup;

    public GameObject taskRedDot;
    public OnlineREBtn onlineREBtnPrf;

    GameObject tempObj;
    Text amountText;
    public Image goldIcon;
    public Text goldText;
    Text payTicketText;
    public Button testBtn;
    public Button resetBtn;
    Button withdrawBtn;
    Button rewardBtn;
    public Button settingBtn;
    public PromptButton promptBtn;
    public Button signInBtn;
    public Button doudouBtn;
    public Button cbdBtn;
    public Button xwBtn;
    public Button mgBtn;
    public Button insterREBtn;
    public Button poolGoldBtn;

    Ray2D ray2d;
    /// <summary>
    /// Hierarchy position of the dragged part before it was raised to the top; restored on release.
    /// </summary>
    int tempObjSiblingIndex = 0;
    RaycastHit2D info;
    /// <summary>
    /// Scratch distance and rect areas shared by CheckMove and TileMoveTo2; they are overwritten on
    /// each use.
    /// </summary>
    float m = 0;
    float quality1 = 0;
    float quality2 = 0;
    /// <summary>
    /// Seconds accumulated in Update since the last ResetADTime.
    /// </summary>
    float adTime = 0;

    GameConfS2C configData;
    int levelDataIndex = 0;

    /// <summary>
    /// Starts equal to ON_QUIT_TIME, so the first Escape press shows the warning toast instead of
    /// quitting.
    /// </summary>
    private float quitTime = 2;
    private float ON_QUIT_TIME = 2;

    public RedPacket redPacketData;

    /// <summary>
    /// Red-packet schedule: next_stage is the stage that unlocks a packet and type must be positive
    /// for it to count, as read by IsRedEnvelopeLevel and RefreshNextRedEnvelopeLevelText.
    /// </summary>
    public struct RedPacket
    {
        public int next_stage;
        public int type;
        public int reward_count;
        public int reward_times;
    }

    long goldNum = 0;
    /// <summary>
    /// Assigning GoldNum emits UPDATE_GOLD, and the listener registered in Awake writes the value
    /// into goldText, so setting the property is enough to refresh the label.
    /// </summary>
    public long GoldNum
    {
        get
        {
            return this.goldNum;
        }
        set
        {
            this.goldNum = value;
            EventBus.GetInstance().Emit(UserDataEvents.UPDATE_GOLD, this.goldNum);
        }
    }

    int dayMaxPoolGold = 0;
    /// <summary>
    /// Unlike the neighbouring properties, this setter emits no event.
    /// </summary>
    public int YesterdayPoolGold
    {
        get
        {
            return this.yesterdayPoolGold;
        }
        set
        {
            this.yesterdayPoolGold = value;
        }
    }

    int yesterdayPoolGold = 0;
    int todayPoolGold = 0;
    /// <summary>
    /// The setter broadcasts the new value so pool-gold views can update.
    /// </summary>
    public int TodayPoolGold
    {
        get 
        { 
            return this.todayPoolGold;
        }
        set
        {
            this.todayPoolGold = value;
            EventBus.GetInstance().Emit(UserDataEvents.UPDATE_POOL_GOLD, this.todayPoolGold);
        }
    }
    /// <summary>
    /// The setter broadcasts the new daily maximum.
    /// </summary>
    public int DayMaxPoolGold
    {
        get
        {
            return this.dayMaxPoolGold;
        }
        set
        {
            this.dayMaxPoolGold = value;
            EventBus.GetInstance().Emit(UserDataEvents.UPDATE_POOL_GOLD_MAX, this.dayMaxPoolGold);
        }
    }

    double amountNum = 0;
    /// <summary>
    /// The setter broadcasts UPDATE_USER_MONEY with the new amount.
    /// </summary>
    public double AmountNum
    {
        get
        {
            return this.amountNum;
        }
        set
        {
            this.amountNum = value;
            EventBus.GetInstance().Emit(EventDef.UPDATE_USER_MONEY, this.amountNum);
        }
    }

    /// <summary>
    /// The getter rereads PlayerPrefs on every call, using the current field as the default when
    /// nothing is stored yet, so the stored choice wins over the field.
    /// </summary>
    public bool IsVibrator
    {
        get
        {
            this.isVibrator = Constant.IntToBool(PlayerPrefs.GetInt("isVidrator", Constant.BoolToInt(this.isVibrator)));
            return this.isVibrator;
        }
        set
        {
            PlayerPrefs.SetInt("isVidrator", Constant.BoolToInt(value));
            this.isVibrator = value;
        }
    }

    /// <summary>
    /// The setter persists the choice, turns the AudioCtrl object on or off and rechecks background
    /// music; AudioCtrl.GetInstance must already exist, which Start ensures before reading IsAudio.
    /// </summary>
    public bool IsAudio
    {
        get
        {
            this.isAudio = Constant.IntToBool(PlayerPrefs.GetInt("isAudio", Constant.BoolToInt(this.isAudio)));
            return this.isAudio;
        }
        set
        {
            PlayerPrefs.SetInt("isAudio", Constant.BoolToInt(value));
            this.isAudio = value;
            AudioCtrl.GetInstance().gameObject.SetActive(this.isAudio);
            AudioCtrl.GetInstance().CheckBGM();
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }
    /// <summary>
    /// Zero-based index into the loaded level data; it advances together with Stage in
    /// LevelNumsMoveNext and selects the map in InitMap and the server ID in PlaySuccessAnimation.
    /// </summary>
    public int LevelDataIndex
    {
        get
        {
            return this.levelDataIndex;
        }
        set
        {
            this.levelDataIndex = value;
        }
    }
    public static int Level_max
    {
        get
        {
            return level_max;
        }
        set
        {
            level_max = value;
        }
    }
    public static int Load_how_level
    {
        get
        {
            return load_how_level;
        }
        set
        {
            load_how_level = value;
        }
    }
    public static int Load_advance_level
    {
        get
        {
            return load_advance_level;
        }
        set
        {
            load_advance_level = value;
        }
    }

    #region StageNum 第几关 后台大概需要500关，在play配置表中留备注字段1
    public int Stage
    {
        get
        {
            return stage;
        }
        set
        {
            stage = value;
        }
    }
    #endregion


    public static int Version
    {
        get
        {
            return version;
        }
        set
        {
            version = value;
        }
    }
    public GameObject gameModel
    {
        get
        {
            return this.model;
        }
        set
        {
            this.model = value;
        }
    }

    public static GameMain GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Looks up UI objects by fixed hierarchy paths under "Canvas", so renaming or moving any of
    /// them makes Transform.Find return null and the following call throw. testBtn, resetBtn and
    /// promptBtn are not looked up here and must be assigned on the component.
    /// </summary>
    void Awake()
    {
        Debug.Log("---------------------------Awake");
        // Assigned before the Init calls below, so GetInstance already returns this object while
        // they run.
        instance = this;

        mainCam = Camera.main;
        mainCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        gameMenu = mainCanvas.transform.Find("GameMenu").gameObject;
        numInfo = mainCanvas.transform.Find("numInfo").gameObject;

        amountText = numInfo.transform.Find("amountText").GetComponent<Text>();
        goldText = numInfo.transform.Find("goldText").GetComponent<Text>();
        goldIcon = goldText.transform.Find("goldIcon").GetComponent<Image>();
        payTicketText = numInfo.transform.Find("payTicketText").GetComponent<Text>();
        withdrawBtn = numInfo.transform.Find("withdrawBtn").GetComponent<Button>();
        rewardBtn = numInfo.transform.Find("rewardBtn").GetComponent<Button>();
        settingBtn = gameMenu.transform.Find("settingBtn").GetComponent<Button>();

        // GameCtrl is initialised before the other managers and before listeners are added, and
        // the rest of this class calls GameCtrl.GetInstance throughout.
        GetComponent<GameCtrl>().Init();

        GameObject.Find("SentManager").GetComponent<SentManager>().Init();
        GameObject.Find("SentManager").GetComponent<ConnectManager>().Init();

        mainCanvas.transform.Find("HelpUI").GetComponent<HelpUI>().Init();

        onlineREGroup = gameMenu.transform.Find("onlineREGroup").gameObject;

        btnGroup = gameMenu.transform.Find("btnGroup").gameObject;

        signInBtn = btnGroup.transform.Find("signInBtn").GetComponent<Button>();

        doudouBtn = btnGroup.transform.Find("doudouBtn").GetComponent<Button>();
        cbdBtn = btnGroup.transform.Find("cbdBtn").GetComponent<Button>();
        xwBtn = btnGroup.transform.Find("xwBtn").GetComponent<Button>();
        mgBtn = btnGroup.transform.Find("mgBtn").GetComponent<Button>();
        insterREBtn = btnGroup.transform.Find("insterREBtn").GetComponent<Button>();
        poolGoldBtn = btnGroup.transform.Find("poolGoldBtn").GetComponent<Button>();

        testBtn.onClick.AddListener(OnClickTest);
        resetBtn.onClick.AddListener(OnClickResetModel);
        withdrawBtn.onClick.AddListener(OnClickWithdrawBtn);
        rewardBtn.onClick.AddListener(OnClickRewardBtn);
        settingBtn.onClick.AddListener(OnClickSettingBtn);
        promptBtn.GetComponent<Button>().onClick.AddListener(OnClickPromptButton);
        signInBtn.onClick.AddListener(OnClickSignInBtn);
        doudouBtn.onClick.AddListener(OnClickDoudouBtn);
        cbdBtn.onClick.AddListener(OnClickCbdBtn);
        xwBtn.onClick.AddListener(OnClickXwBtn);
        mgBtn.onClick.AddListener(OnClickMgBtn);
        insterREBtn.onClick.AddListener(OnClickInsterREBtn);

        // A successful login reloads the whole scene through ReloadGame instead of patching state
        // in place.
        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, o =>
        {
            Debug.Log("------------WX_LOGIN_SUCCESS");
            ReloadGame();
        });

        EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_FAIL, o =>
        {
            GameCtrl.GetInstance().OpenToastUI("登录失败", "", 3f);
        });

        // Counterpart of the GoldNum setter: turns the emitted value into the gold label text.
        EventBus.GetInstance().AddListener(UserDataEvents.UPDATE_GOLD, o => {
            goldText.text = o + "";
        });

        // Fetches fresh game info first, then asks cash views to refresh.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_ALL_UI, o =>
        {
            
            LoadAndRefreshGameInfoData();
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA, null);
        });
    }
    // Use this for initialization
    void Start()
    {
        // Keeps the screen on and caps the frame rate at 60 before the loading chain begins.
        Debug.Log("---------------------------Start");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        // Drag clamp bounds in screen pixels. For a 1080x1920 screen x stays within 75.6 to 1004.4
        // and y within 288 to 1728; RangeMousePosition applies them.
        moveRangeTop = Screen.height * 0.9f;
        moveRangeLeft = Screen.width * 0.07f;
        moveRangeRight = Screen.width * 0.93f;
        moveRangeBottom = Screen.height * 0.15f;

        // Unity logging is on only in development builds.
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.unityLogger.logEnabled = true;
        }
        else
        {
            UnityEngine.Debug.unityLogger.logEnabled = false;
        }

        // Starts the startup chain: config request, then game data, then level list and bundles.
        LoadClientConfig();

        // isTrial defaults to 1; only a stored 0 together with no native login opens the login
        // loading screen.
        if (PlayerPrefs.GetInt("isTrial", 1) == 0 && !NativeUtils.IsLogin())
        {
            GameCtrl.GetInstance().OpenWXLoadingUI(null);
        }

        // Creates AudioCtrl from Resources when no object tagged AudioCtrl exists, so the IsAudio
        // line below has an instance to switch.
        if (GameObject.FindGameObjectWithTag("AudioCtrl") == null)
        {
            Instantiate(Resources.Load<GameObject>("Prefabs/Audio/AudioCtrl"));
        }
        AudioCtrl.GetInstance().gameObject.SetActive(IsAudio);

        // Arms the idle timer that makes the prompt button shake after PROMPT_SHAKING_OPEN_TIME
        // seconds.
        StartMergeTimer();
    }

    void InitAudioBtn(bool _isAudio)
    {
    }

    /// <summary>
    /// Requests GAME_DATA; on success the response goes through RefreshGameData, and on failure the
    /// error text is shown as a toast.
    /// </summary>
    internal void LoadAndRefreshGameInfoData()
    {
        NetMessageC2S reqData = new NetMessageC2S();
        NetUtils.Instance.PostRequest(Constant.GAME_DATA, reqData, (NetMessageS2C<GameInfoS2C> res) => {
            GameMain.GetInstance().RefreshGameData(res.data);
        }, (string error) => {
            GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
        });
    }

    /// <summary>
    /// 显示金额池红点
    /// </summary>
    public void ShowPoolGoldBtnRedDot()
    {
        // Visibility of the red dot is handled by whoever listens for this event; this class keeps
        // no state for it.
        EventBus.GetInstance().Emit(GameMainEvents.SHOW_POOLGOLD_BTN_RED_DOT, null);
    }

    /// <summary>
    /// 隐藏金额池红点
    /// </summary>
    public void HidePoolGoldBtnRedDot()
    {
        EventBus.GetInstance().Emit(GameMainEvents.HIDE_POOLGOLD_BTN_RED_DOT, null);
    }

    /// <summary>
    /// Read by Update, which adds frame time to mergeTimer while this is true.
    /// </summary>
    bool isOpenMergeTimer = false;

    public void StartMergeTimer()
    {
        isOpenMergeTimer = true;
    }

    /// <summary>
    /// Also zeroes mergeTimer, so a later StartMergeTimer counts the full five seconds again.
    /// </summary>
    public void StopMergeTimer()
    {
        isOpenMergeTimer = false;
        mergeTimer = 0;
    }

    float mergeTimer = 0;
    /// <summary>
    /// Idle seconds before the prompt button starts shaking, checked in Update.
    /// </summary>
    const float PROMPT_SHAKING_OPEN_TIME = 5f;

    [HideInInspector]
    public bool isOpenInstallPermission = false;
    [HideInInspector]
    public bool isShowProtocol = false;
    [HideInInspector]
    public bool isDisagreeProtocolExit = false;
    //webview 回调，切出切回时刷新数据，先发出事件再刷新界面
    void OnApplicationFocus(bool focus)
    {
        // Only regaining focus emits the refresh event, and EmitOnce is used for it.
        if (focus)
        {
            EventBus.GetInstance().EmitOnce(EventDef.H5_CALLBACK_REFRESHALLUI, null);
        }
    }

    /// <summary>
    /// Opens the loading UI before the request. Both outcomes reach ClientConfigCallback, with null
    /// on error, so startup continues without server config.
    /// </summary>
    public void LoadClientConfig()
    {
        Debug.Log("-------------------LoadClientConfig ");
        GameCtrl.GetInstance().OpenLoadingUI();
        GameConfC2S reqData = new GameConfC2S();
        reqData.version_code = Version;
        reqData.channel = "juliang1_1";
        NetUtils.Instance.PostRequest(Constant.CONFIG, reqData, (NetMessageS2C<GameConfS2C> res) => {
            this.ClientConfigCallback(res.data);
        }, (string error) => {
            this.ClientConfigCallback(null);
            GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
        });
    }

    /// <summary>
    /// Stores the config, which may be null; CheckShowInsterAd then finds no ad entry and returns
    /// false. Server values replace the defaults only when a config arrived, and the native config
    /// and game-data refresh run in either case.
    /// </summary>
    public void ClientConfigCallback(GameConfS2C jo)
    {
        this.configData = jo;

        if (jo != null && !Constant.IsNullStr(jo.ToString()))
        {
            Load_advance_level = jo.pre_load_stage;
            NEXT_LEVEL_AD_INTERVAL_TIME = jo.full_video_duration;
            isShowProtocol = Constant.IntToBool(jo.show_protocol);
            isDisagreeProtocolExit = Constant.IntToBool(jo.disagree_protocol_exit);
            isOpenInstallPermission = Constant.IntToBool(jo.is_open_install_permission);
            withdrawStage = jo.withdraw_stage;
            AD_FULL_VIDEO_SPLASH_STAGE = jo.full_video_step_stage;
            promptBtn.SetRewardHelpNum( jo.reward_help);
            prestoreLevel = jo.prestore_level;
        }

        // Native settings are applied after the server config, so their approve and sign-in flags
        // decide the UI hidden below.
        SetAndroidConfig(NativeUtils.GetConfig());

        errorText.text = "连接服务器...";
        RefreshAllUI();
    }


    [HideInInspector]
    public bool isApprove = false;//是否是上架版本
    [HideInInspector]
    public bool isDailySignIn = false;
    /// <summary>
    /// On Android each flag is parsed as an integer from the native JSON, so a missing key or a
    /// non-numeric value throws. On other platforms the flags keep their field defaults, with
    /// isApprove false. In approve mode the money, packet and sign-in UI is hidden, only settings
    /// stays, and the home and task buttons move to x = -230 and x = 230.
    /// </summary>
    public void SetAndroidConfig(JObject jo)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            isApprove = Constant.IntToBool(int.Parse(jo["is_approve"].ToString()));
            isSetting = Constant.IntToBool(int.Parse(jo["is_setting"].ToString()));
            isDailySignIn = Constant.IntToBool(int.Parse(jo["is_daily_sign_in"].ToString()));
            signInBtn.gameObject.SetActive(isDailySignIn);
        }

        if (true == GetInstance().isApprove)
        {
            onlineREGroup.gameObject.SetActive(false);
            btnGroup.gameObject.SetActive(false);
            withdrawBtn.gameObject.SetActive(false);
            payTicketText.gameObject.SetActive(false);
            rewardBtn.gameObject.SetActive(false);
            signInBtn.gameObject.SetActive(false);
            mainCanvas.transform.Find("lowBar/myButton").gameObject.SetActive(false);
            settingBtn.gameObject.SetActive(true);
            amountText.gameObject.SetActive(false);
            GameCtrl.GetInstance().settingUI.GetComponent<SettingUI>().InitApproveUI();
            mainCanvas.transform.Find("lowBar/homeButton").localPosition = new Vector3(-230, 120, 0);
            mainCanvas.transform.Find("lowBar/taskButton").localPosition = new Vector3(230, 120, 0);
        }
    }

    /// <summary>
    /// Counts every refresh callback, but only the first one starts the level-list loading and the
    /// sign-in check; later refreshes only increase the counter.
    /// </summary>
    public void RefreshAllUICallBack()
    {
        refreshUINum++;
        Debug.Log("--------------------------RefreshAllUICallBack " + refreshUINum);
        if (refreshUINum == 1)
        {
            UpdateAllBundle(null);
            Debug.Log("--------------------------RefreshAllUICallBack start CheckLoadNextLevelsAsset " + refreshUINum);
            CheckShowSignInBtnAndOpenUI();
        }

    }

    private int refreshUINum = 0;

    /// <summary>
    /// Skipped in approve mode, when sign-in is disabled, or before the tutorial is over. GetDate
    /// gives a one-based day, so today = 3 checks sign_list[2], and the sign-in UI opens only when
    /// that day is not yet signed. Request errors are ignored.
    /// </summary>
    private void CheckShowSignInBtnAndOpenUI()
    {
        if (isApprove || !isDailySignIn || HelpUI.StepNum != HelpUI.HelpState.HelpOver)
        {
            return;
        }
        DailySigninInfoC2S reqData = new DailySigninInfoC2S();
        NetUtils.Instance.PostRequest(Constant.DAILY_SIGNIN_INFO, reqData, (NetMessageS2C<DailySigninInfoS2C> res) => {
            int today = DailySignInUI.GetDate(res.data);
            Debug.Log("---------------------------today " + today);
            if (today > 0 && res.data.sign_list[today - 1].status == false)
            {
                GameCtrl.GetInstance().OpenDailySignInUI(res.data);
            }
        }, (string error) => {
        });
    }

    /// <summary>
    /// True when the current Stage is the stage that unlocks a red packet and a packet type is set;
    /// IsRedEnvelopeLevel applies the same test.
    /// </summary>
    public bool IsRedEnvelopeNextLevel()
    {
        if (Stage == redPacketData.next_stage && redPacketData.type > 0)
        {
            return true;
        }
        return false;
    }

    public bool IsRedEnvelopeLevel()
    {
        if (Stage == redPacketData.next_stage && redPacketData.type > 0)
        {
            return true;
        }
        return false;
    }

    public void RefreshAllUI()
    {
        // The refreshed data comes back through ConnectManager, which drives RefreshAllUICallBack.
        ConnectManager.GetInstance().LoadGameData();//刷新页面
    }
    int taskRedDotNum = 0;
    /// <summary>
    /// Resets the badge count to zero and hides it.
    /// </summary>
    public void ClearTaskRedDotNum()
    {
        taskRedDotNum = 0;
        taskRedDot.GetComponentInChildren<Text>().text = taskRedDotNum.ToString();
        taskRedDot.SetActive(false);
    }
    /// <summary>
    /// Decrements and shows the badge, then hides it again once the count drops below 1; for
    /// example 1 becomes 0 and is cleared. In approve mode it always ends cleared.
    /// </summary>
    public void SubTaskRedDotNum()
    {
        taskRedDotNum--;
        taskRedDot.GetComponentInChildren<Text>().text = taskRedDotNum.ToString();
        taskRedDot.SetActive(true);
        if (taskRedDotNum < 1)
        {
            ClearTaskRedDotNum();
        }
        if (isApprove)
        {
            ClearTaskRedDotNum();
        }
    }
    /// <summary>
    /// Same as SubTaskRedDotNum but counting up; in approve mode the badge is cleared right after.
    /// </summary>
    public void AddTaskRedDotNum()
    {
        taskRedDotNum++;
        taskRedDot.GetComponentInChildren<Text>().text = taskRedDotNum.ToString();
        taskRedDot.SetActive(true);
        if (isApprove)
        {
            ClearTaskRedDotNum();
        }
    }

    private void UpdateAllBundle(JObject jo = null, bool isFirst = true)
    {
        // Requests levels starting just after the current stage plus DataManager's remainder
        // offset. isFirst chooses a full data-bundle update or only image downloads.
        LoadLevelList(Stage + DataManager.GetLevelNumRemainder() + 1, isFirst);
    }

    /// <summary>
    /// Points AssetBundleMagic at the server's res_url, drops the loaded "data" bundle and resets
    /// the progress bar, then downloads version info before LoadBundles. On error it calls itself
    /// again at once with the same list.
    /// </summary>
    public void StartUpdateAllBundle(LevelListS2C jo = null)
    {
        AssetBundleMagic.Instance.BundlesBaseUrl = jo.res_url;
        AssetBundleMagic.UnloadBundle("data", true);
        GameCtrl.GetInstance().SetLoadingProgress(0);
        AssetBundleMagic.DownloadVersions(v =>
        {
            LoadBundles(jo.stages);
        }, error =>
        {
            Debug.LogError(error);
            Debug.LogError("The ChunkManager can't download versions. This will disable cache on bundle versions.");
            StartUpdateAllBundle(jo);
        }, false);
    }

    /// <summary>
    /// Reads the "gameConfig" text asset as JSON with a "data" array and takes the "review" value
    /// of the entry whose version equals Version as a string; the last matching entry wins and "0"
    /// is the default. A value of "1" hides numInfo and three lowBar buttons.
    /// </summary>
    private void LoadGameConfig(AssetBundle ab)
    {
        UnityEngine.Object o = ab.LoadAsset<TextAsset>("gameConfig");
        Debug.Log(o.ToString());
        JArray jo = JObject.Parse(o.ToString()).Value<JArray>("data");
        string reviewVal = "0";
        foreach (JToken j in jo)
        {
            if (j.Value<string>("version") == Version + "")
            {
                reviewVal = j.Value<string>("review");
            }
        }
        if (reviewVal == "1")
        {
            numInfo.SetActive(false);
            mainCanvas.transform.Find("lowBar/myButton").gameObject.SetActive(false);
            mainCanvas.transform.Find("lowBar/taskButton").gameObject.SetActive(false);
            mainCanvas.transform.Find("lowBar/homeButton").gameObject.SetActive(false);
        }

    }

    public Text levelText;
    public Text nextRedEnvelopeLevelText;

    /// <summary>
    /// Downloads the "data" bundle, then loads the level table, sets Level_max, loads map data and
    /// the review config, and starts the per-stage image downloads. On failure it shows the timeout
    /// text and retries the same list after 3 seconds via LeanTween.delayedCall.
    /// </summary>
    public void LoadBundles(LevelListS2C.StagesItem[] jo)
    {
        AssetBundleMagic.UnloadBundle("data", true);
        AssetBundleMagic.DownloadUpdatedBundle("data", progress =>
        {
            //on start load chunks
        }, ab =>
        {

            //on finish load chunks
            DataManager.LoadString(ab.LoadAsset<TextAsset>("levelData").text, "levelData");
            Level_max = DataManager.GetLevelMax();
            DataManager.LoadMapData(ab);
            LoadGameConfig(ab);
            DataManager.GetABName(LevelDataIndex);
            LoadABs(jo, OnLoadBundlesComplete);
        }, error =>
        {
            errorText.enabled = true;
            errorText.text = "服务器连接超时，请检查网络，3秒后重试。";
            GameCtrl.GetInstance().OpenToastUI("服务器连接超时，请检查网络，3秒后重试。", "", 3f);
            Debug.LogError(error);

            LeanTween.delayedCall(3, () => 
            {
                LoadBundles(jo);
            });
            
        }, false);
    }

    public void ReloadGame()
    {
        // DataManager is cleared before the scene reload, so the new Awake and Start begin from
        // empty data.
        DataManager.Clear();
        SceneManager.LoadScene("OneScene");
    }

    /// <summary>
    /// Order matters: the asset check reads the current position before LevelNumsMoveNext advances
    /// it, and NextLevel then builds the map at the new LevelDataIndex.
    /// </summary>
    public void SuccessRewardCallback()
    {
        CheckLoadNextLevelsAsset();
        LevelNumsMoveNext();
        NextLevel();

    }

    /// <summary>
    /// When DataManager reports that the current level needs the next batch, it requests the next
    /// list with isFirst false, so only images are downloaded and the data bundle is kept.
    /// </summary>
    public bool CheckLoadNextLevelsAsset()
    {
        if (DataManager.IsLoadLevellistLevel())
        {
            UpdateAllBundle(null, false);
            return true;
        }
        return false;
    }

    private void LevelNumsMoveNext()
    {
        // Re-allows the full-screen video ad for the new level; ResetADTime turns it off again.
        canShowFullVideoAd = true;
        Stage++;
        Level++;
        LevelDataIndex++;//关卡数据 其实已经 - 1了, 如果是17关，则数据数组index是16[1-17], 那么这里相当于已经是18关数据index=17
        // Reports the new stage to the native layer as the highest level reached.
        NativeUtils.SetMaxLevel(this.Stage);
    }

    /// <summary>
    /// Rebuilds the model from the already advanced LevelDataIndex and closes open panels. With
    /// install permission enabled, reaching the stage after withdrawStage (stage 6 with the default
    /// 5) triggers the native permission check.
    /// </summary>
    public void NextLevel()
    {
        Debug.Log("--------------------NextLevel-");
        ResetModel();
        GameCtrl.GetInstance().CloseAllSomeUI();

        if (isOpenInstallPermission)
        {
            if (Stage == withdrawStage + 1)
            {
                NativeUtils.IsAdPermission();
            }
        }
    }

    /// <summary>
    /// Only the first completion builds the model and closes the loading UI; later batches only
    /// fill the image cache.
    /// </summary>
    private void OnLoadBundlesComplete()
    {
        if (isFastLoad)
        {
            DataManager.GetInstance();
            ResetModel();

            GameCtrl.GetInstance().CloseLoadingUI();
        }
        if (isFastLoad)
        {
            isFastLoad = false;
        }
    }

    /// <summary>
    /// 加载关卡需要的资源图片
    /// </summary>
    private void LoadABs(LevelListS2C.StagesItem[] jo, System.Action onComplete = null)
    {
        // Resets the completion counter and the image cache, removes duplicate res_path entries,
        // then downloads each stage bundle not already cached. onComplete is run by
        // DownloadLevelRes only when the number of finished downloads equals the deduplicated
        // array length.
        levelSum = 0;
        DataManager.ClearImageAsset();
        jo = StagesItemDistinct(jo);
        for (int i = 0; i < jo.Length; i++)
        {
            string iName = jo[i].res_path;
            AssetBundle ab2;
            if (DataManager.GetImageAsset(iName, out ab2) == false)
            {
                AssetBundleMagic.UnloadBundle(iName, true);
                DownloadLevelRes(jo, i, iName, onComplete);
            }
        }
    }

    /// <summary>
    /// Keeps the first item for each res_path in its original order by comparing every item with
    /// the rows kept so far; for example paths a, b, a, c give a, b, c.
    /// </summary>
    private LevelListS2C.StagesItem[] StagesItemDistinct(LevelListS2C.StagesItem[] listJo)
    {
        List<LevelListS2C.StagesItem> distinctRows = new List<LevelListS2C.StagesItem>();
        bool isDuplicate = false;
        for (int i = 0; i < listJo.Length; i++)
        {
            if (distinctRows.Count.Equals(-1))
            {
                distinctRows.Add(listJo[i]);
            }
            else
            {
                isDuplicate = false;
                for (int j = 0; j < distinctRows.Count; j++)
                {
                    if (listJo[i].res_path.Equals(distinctRows[j].res_path))
                    {
                        isDuplicate = true;
                        break;
                    }
                }

                if (!isDuplicate)
                {
                    distinctRows.Add(listJo[i]);
                }
            }
        }
        return distinctRows.ToArray();
    }

    private JObject JsonDistinct(JObject listJo)
    {
        var distinctRows = new JObject();
        bool isDuplicate = false;

        foreach (var val in listJo)
        {
            if (distinctRows.Count.Equals(-1))
            {
                distinctRows.Add(val);
            }
            else
            {
                isDuplicate = false;
                foreach (var val2 in listJo)
                {
                    if (val.Value.Value<string>("res_path").Equals(val2.Value.Value<string>("res_path")))
                    {
                        isDuplicate = true;
                        break;
                    }
                }

                if (isDuplicate == false)
                {
                    distinctRows.Add(val);
                }
            }
        }
        return distinctRows;
    }

    /// <summary>
    /// Progress of the most recently started download; each new download replaces it, and Update
    /// copies it to the loading bar while the loading UI is open.
    /// </summary>
    AssetBundleMagic.Progress downloadProgress;
    /// <summary>
    /// Count of finished image downloads in the current LoadABs batch, compared with the batch
    /// length.
    /// </summary>
    private int levelSum = 0;
    /// <summary>
    /// Latest game info from the server, stored by RefreshGameData and read by the button
    /// visibility and GetRMBNUM.
    /// </summary>
    private GameInfoS2C userGameData;

    /// <summary>
    /// On success the bundle is cached and counted, and the batch callback runs when the count
    /// reaches the array length. On error the same item is downloaded again immediately. The last
    /// argument is true when the stage's weigh is at most prestoreLevel, which the config field
    /// prestore_level sets.
    /// </summary>
    private void DownloadLevelRes(LevelListS2C.StagesItem[] jo, int i, string iName, Action onComplete)
    {
        downloadProgress = AssetBundleMagic.DownloadBundle(iName, ab2 =>
        {
            DataManager.SetImageAsset(iName, ab2);
            levelSum++;
            if (levelSum == jo.Length)
            {
                onComplete?.Invoke();
            }
        }, error =>
        {
            errorText.enabled = true;
            Debug.LogError(error);
            DownloadLevelRes(jo, i, iName, onComplete);
        },
        jo[i].weigh <= prestoreLevel);
    }

    public GameInfoS2C GetUserGameData()
    {
        return this.userGameData;
    }

    public double GetRMBNUM()
    {
        return userGameData.amount;
    }

    /// <summary>
    /// On the first load the stage comes from the server, and any stage above 1 marks the tutorial
    /// finished. Gold shows total minus used, so 500 total and 120 used show 380; coupons use
    /// ConvertToKMG with 2 decimals, and the amount is floored to 2 decimals. Packet buttons, the
    /// insert button, the red-packet hint and the four native-offer buttons follow the server
    /// flags.
    /// </summary>
    public void RefreshGameData(GameInfoS2C jo)
    {
        Debug.Log("----------------------RefreshGameData  jo" + jo.ToString()); 
        userGameData = jo;
        if (isFastLoad)
        {
            Stage = jo.stage;
            levelText.text = "第" + Stage + "关";
            if (Stage > 1)
            {
                HelpUI.StepNum = HelpUI.HelpState.HelpOver;
            }
        }

        goldText.text = (jo.total_gold - jo.used_gold) + "";
        payTicketText.text = Constant.ConvertToKMG(jo.total_coupon - jo.used_coupon, 2);
        amountText.text = "≈" + Constant.ToFixedFloor(jo.amount, 2) + "元";
        promptBtn.SetNumText(jo.help_count);
        InitOnlineREBtns(jo.red_packets);
        CheckShowInsterREBtn(jo);
        RefreshNextRedEnvelopeLevelText();
        doudouBtn.gameObject.SetActive(userGameData.show_doudou);
        mgBtn.gameObject.SetActive(userGameData.show_mgxq);
        cbdBtn.gameObject.SetActive(userGameData.show_cpd);
        xwBtn.gameObject.SetActive(userGameData.show_xianwan);
    }

    /// <summary>
    /// The count includes the packet stage itself: next_stage 10 at Stage 7 shows 4. The hint is
    /// hidden in approve mode, without a packet type, or once the count is zero or less.
    /// </summary>
    private void RefreshNextRedEnvelopeLevelText()
    {
        if (isApprove)
        {
            nextRedEnvelopeLevelText.gameObject.SetActive(false);
            return;
        }

        if (redPacketData.type > 0 && redPacketData.next_stage - Stage + 1 > 0)
        {
            nextRedEnvelopeLevelText.text = "再过" + (redPacketData.next_stage - Stage + 1) + "关解锁钻石红包";
            nextRedEnvelopeLevelText.gameObject.SetActive(true);
        }
        else
        {
            nextRedEnvelopeLevelText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the playfield for LevelDataIndex and pairs tiles by numName. The scan requires every
    /// numName to be an integer from 1 to half the tile count, appearing on exactly two tiles;
    /// otherwise int.Parse or the array index throws. Each mainTileArray slot ends up holding the
    /// later tile of its pair in tileArray order.
    /// </summary>
    void InitMap()
    {
        tileMovePartList.Clear();
        // Reuses an object tagged "Model" if one exists; otherwise a model prefab is created under
        // GameMenuUI.
        model = GameObject.FindGameObjectWithTag("Model");
        if (model == null)
        {
            model = Instantiate(Resources.Load<GameObject>("Prefabs/ModelPrefab"), GameCtrl.GetInstance().GameMenuUI.transform);
        }

        // Passed by ref, so DataManager may replace the model object; the lines below read
        // components from whatever it leaves.
        DataManager.GetInstance().InitMap(ref model, LevelDataIndex);
        model.GetComponent<Model>().partArray = model.GetComponentsInChildren<Part>();
        tileArray = model.GetComponentsInChildren<Tile>();
        mainTileArray = new Tile[tileArray.Length / 2];

        levelText.text = "第" + Stage + "关";
        RefreshNextRedEnvelopeLevelText();

        // Snap radius scales with the level's suction value: suction 50 gives 50 × PIXELRATE ×
        // 0.01, i.e. half of PIXELRATE.
        tile_distance = DataManager.GetSuction(LevelDataIndex) * Constant.PIXELRATE * 0.01f;
        tileDistanceArray = new float[tileArray.Length / 2];
        for (int i = 0; i < tileArray.Length; i++)
        {
            for (int j = 0; j < tileArray.Length; j++)
            {
                if (tileArray[i] != tileArray[j] && tileArray[i].numName == tileArray[j].numName)
                {
                    tileArray[i].twinsTile = tileArray[j];
                    mainTileArray[int.Parse(tileArray[i].numName) - 1] = tileArray[i];
                }
            }
        }
        // 100 makes every pair count as apart until CheckMove or a tween measures it.
        for (int i = 0; i < tileDistanceArray.Length; i++)
        {
            tileDistanceArray[i] = 100;
        }
        // The model and each of its direct children get their own idle sway.
        PlaySway(model);
        for (int i = 0; i < model.transform.childCount; i++)
        {
            PlaySway(model.transform.GetChild(i).gameObject);
        }

        // During the tutorial on stage 1 the first two parts are handed to HelpUI as the step-one
        // targets.
        if (HelpUI.StepNum < HelpUI.HelpState.HelpOver && GameMain.GetInstance().Stage == 1)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1, GameMain.GetInstance().gameModel.transform.GetChild(0).gameObject, GameMain.GetInstance().gameModel.transform.GetChild(1).gameObject);
        }

        GameCtrl.Handlers.InvokeKey("IsRedEnvelopeLevel", null);
    }
    /// <summary>
    /// 随机晃动
    /// </summary>
    /// <param name="go"></param>
    private void PlaySway(GameObject go)
    {
        // Picks r between 0.5 and 1, so the offset is 7 × r units; for r = 0.8 that is 5.6. Above
        // 0.75 the loop goes right, down, left, otherwise left, up, right, and it starts and ends
        // at the resting position. Earlier tweens are cancelled first so sways do not stack. Each
        // loop lasts 8 + 3r seconds and repeats forever.
        int range = 7;
        Vector3 v = go.transform.localPosition;
        float r = UnityEngine.Random.Range(0.5f, 1);
        Vector3[] vs;
        if (r > 0.75f)
        {
            vs = new Vector3[] { v, v, (v + Vector3.right * range * r), (v + Vector3.down * range * r), (v + Vector3.left * range * r), v, v };
        }
        else
        {
            vs = new Vector3[] { v, v,  (v + Vector3.left * range * r), (v + Vector3.up * range * r), (v + Vector3.right * range * r), v, v };
        }
        
        LeanTween.cancel(go);
        LeanTween.moveSplineLocal(go, vs, 8 + 3 * r).setRepeat(-1);
    }

    /// <summary>
    /// Clears the success flag and destroys the current model with DestroyImmediate, so InitMap's
    /// tag lookup cannot return the old object, then instantiates the prefab again and rebuilds the
    /// level at the current LevelDataIndex.
    /// </summary>
    public void ResetModel()
    {
        string skinName = "Prefabs/ModelPrefab";
        isSuccess = false;
        DestroyImmediate(model);
        tempObj = null;
        GameObject go = Resources.Load<GameObject>(skinName);
        if (go == null)
        {
            go = Resources.Load<GameObject>("Prefabs/ModelPrefab");
        }
        model = Instantiate(go, GameCtrl.GetInstance().GameMenuUI.transform);
        InitMap();

    }

    /// <summary>
    /// Ignored after success or while a snap tween runs. When the button's player image is active,
    /// a prompt panel opens (the simple one in approve mode); otherwise a help item is spent on the
    /// server.
    /// </summary>
    public void OnClickPromptButton()
    {
        if (isSuccess)
            return;

        if (tileMovePartList.Count > 0)
            return;

        if (promptBtn.playerImg.activeSelf)
        {
            if (isApprove)
            {
                GameCtrl.GetInstance().OpenSimplePromptUI();
                return;
            }
            GameCtrl.GetInstance().OpenPromptUI();
        }
        else
        {
            PromptItemUse();
        }
    }

    /// <summary>
    /// The server consumes one "help" item. Only on success is the hint played, and the returned
    /// data updates the remaining help count.
    /// </summary>
    public void PromptItemUse()
    {
        ItemUseC2S reqData = new ItemUseC2S();
        reqData.item_name = "help";
        NetUtils.Instance.PostRequest(Constant.ITEM_USE, reqData, (NetMessageS2C<GameInfoS2C> res) => {
            GameMain.GetInstance().PlayPrompt();
            GameMain.GetInstance().RefreshGameData(res.data);
        }, (string error) => {
            GameCtrl.GetInstance().OpenToastUI(error, "", 3f);
        });
    }

    /// <summary>
    /// Finds the first pair in mainTileArray order whose tiles are still apart and lie on different
    /// top-level groups, then snaps it with TileMoveTo2; only one pair moves per call. If every
    /// pair is joined, nothing happens.
    /// </summary>
    public void PlayPrompt()
    {
        if (tileMovePartList.Count > 0)
            return;

        for (int i = 0; i < mainTileArray.Length; i++)
        {
            if (Vector3.Distance(mainTileArray[i].transform.position, mainTileArray[i].twinsTile.transform.position) > Constant.TILE_DISTANCE_MIN && Constant.GetTopPart(mainTileArray[i].transform) != Constant.GetTopPart(mainTileArray[i].twinsTile.transform))
            {
                TileMoveTo2(mainTileArray[i], mainTileArray[i].twinsTile);
                return;
            }
        }
    }

    public void OnClickJumpOver()
    {
        ResetModel();
    }

    /// <summary>
    /// Like the other click handlers, it does nothing once the level is solved.
    /// </summary>
    public void OnClickPoolGoldBtn()
    {
        if (isSuccess)
            return;

        GameCtrl.GetInstance().OpenPoolGoldUI();
    }

    public void OnClickInsterREBtn()
    {
        if (isSuccess)
            return;
        Debug.Log("----------------------------OnClickInsterREBtn");
        // The button's own InsterREBtn component is handed to the panel it opens.
        GameCtrl.GetInstance().OpenInsterRedEnvelopeUI(insterREBtn.GetComponent<InsterREBtn>());
    }

    /// <summary>
    /// Setting GoldNum and AmountNum emits their events, so the labels refresh without touching the
    /// Text components here.
    /// </summary>
    public void RewardInsterRedEnvelopeRefreshMainUI(GameInfoS2C userInfo)
    {
        Debug.Log("----------------------userInfo " + userInfo.ToString());
        GoldNum = userInfo.total_gold - userInfo.used_gold;
        AmountNum = userInfo.amount;
        CheckShowInsterREBtn(userInfo);
    }

    void CheckShowInsterREBtn(GameInfoS2C data)
    {       
        InitInsterREBtn(data.instl_red_packets);
    }

    /// <summary>
    /// Hidden when the list is null or empty; otherwise only the first entry is shown.
    /// </summary>
    public void InitInsterREBtn(GameInfoS2C.InsterRedPacketsInfo[] uiData)
    {
        Debug.Log("----------------InitInsterREBtn ");
        if (uiData == null || uiData.Length == 0)
        {
            insterREBtn.gameObject.SetActive(false);
            return;
        }

        insterREBtn.gameObject.SetActive(true);
        insterREBtn.GetComponent<InsterREBtn>().Init(uiData[0]);

    }

    public void OnClickTest()
    {
        if (isSuccess)
            return;

        Debug.Log("-------------------------OnClickTest");
        
    }

    public void OnClickDoudouBtn()
    {
        if (isSuccess)
            return;

        Debug.Log("-------------------------OnClickDoudouBtn");
        NativeUtils.ShowDoudou();
    }

    public void OnClickCbdBtn()
    {
        if (isSuccess)
            return;

        Debug.Log("-------------------------OnClickCbdBtn");
        NativeUtils.ShowCBD();
    }

    public void OnClickXwBtn()
    {
        if (isSuccess)
            return;

        Debug.Log("-------------------------OnClickXwBtn");
        NativeUtils.ShowXianWan();
    }

    public void OnClickMgBtn()
    {
        if (isSuccess)
            return;

        Debug.Log("-------------------------OnClickMgBtn");
        NativeUtils.ShowMgxq();
    }

    public void OnClickSignInBtn()
    {
        if (isSuccess)
            return;

        GameCtrl.GetInstance().OpenDailySignInUI(null);
    }

    public void OnClickSettingBtn()
    {
        if (isSuccess)
            return;

        GameCtrl.GetInstance().OpenSettingUI();
    }

    public void OnClickWithdrawBtn()
    {
        if (isSuccess)
            return;

        GameCtrl.GetInstance().OpenWithdrawUI(null);
    }

    public void OnClickRewardBtn()
    {
        if (isSuccess)
            return;
    }

    /// <summary>
    /// Restarts the current level, then may show an interstitial ad at the reset-button position.
    /// </summary>
    public void OnClickResetModel()
    {
        if (isSuccess)
            return;

        ResetModel();
        GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.click_reset_button);
    }

    /// <summary>
    /// Restarts the ad interval timer and blocks the full-screen video until the next level resets
    /// canShowFullVideoAd.
    /// </summary>
    public void ResetADTime()
    {
        adTime = 0;
        canShowFullVideoAd = false;
    }

    /// <summary>
    /// Timers and the loading bar are updated before input handling. A multi-touch frame, or any
    /// early return in the pointer branches, also skips the Escape check later in this frame.
    /// </summary>
    void Update()
    {

        if (isOpenMergeTimer)
        {
            mergeTimer += Time.deltaTime;
            // After PROMPT_SHAKING_OPEN_TIME idle seconds the prompt button starts shaking and the
            // timer stops and resets.
            if (mergeTimer > PROMPT_SHAKING_OPEN_TIME)
            {
                promptBtn.StartShakingAnimation();
                StopMergeTimer();
            }
        }


        if (NEXT_LEVEL_AD_INTERVAL_TIME > 0)
        {
            adTime += Time.deltaTime;
        }

        if (GameCtrl.GetInstance().loadingUI.activeSelf && downloadProgress != null)
        {
            GameCtrl.GetInstance().SetLoadingProgress(downloadProgress.GetProgress());
        }

        if (Input.touchCount > 1)
            return;
        #region 鼠标事件
        if (Input.GetMouseButtonDown(0))
        {
            // Presses are ignored while any panel is open, after success, or while a snap tween
            // runs.
            if (GameCtrl.GetInstance().HasOpenSomeUI())
                return;

            if (isSuccess)
                return;
            if (tileMovePartList.Count > 0)
                return;

            // A zero-direction 2D raycast from the pointer's world position returns a collider
            // under that point; RaycastAll is used only in tutorial step one, so the target can be
            // found even under another part.
            ray2d = new Ray2D(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            info = Physics2D.Raycast(ray2d.origin, ray2d.direction);
            RaycastHit2D[] infoAll = null;
            if (HelpUI.StepNum == HelpUI.HelpState.HelpStep1)
            {
                 infoAll = Physics2D.RaycastAll(ray2d.origin, ray2d.direction);
            }
            // Drag deltas in lockDonePart mode start from the press position.
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (info.collider != null)
            {
                if (info.transform.gameObject.CompareTag("part"))
                {
                    isDragging = true;
                    switch (GameModeState)
                    {
                        case GameMode.nomal:
                            tempObj = info.transform.gameObject;
                            break;
                        case GameMode.lockDonePart:
                            // In lockDonePart mode the whole merged group is dragged, not the
                            // single part that was hit.
                            tempObj = Constant.GetTopPart(info.transform).gameObject;
                            if (HelpUI.StepNum == HelpUI.HelpState.HelpStep1 && infoAll != null)
                            {
                                for (int i = 0; i < infoAll.Length; i++)
                                {
                                    
                                    if (infoAll[i].transform.gameObject == HelpUI.GetInstance().target1)
                                    {
                                        tempObj = HelpUI.GetInstance().target1;
                                    }
                                }
                            }

                              // During tutorial steps one to three only HelpUI's target1 can be
                              // dragged, and its start position is kept so a miss can be snapped
                              // back in CheckMove.
                              if (HelpUI.StepNum == HelpUI.HelpState.HelpStep1 || HelpUI.StepNum == HelpUI.HelpState.HelpStep2 || HelpUI.StepNum == HelpUI.HelpState.HelpStep3)
                              {
                                  if (tempObj != HelpUI.GetInstance().target1)
                                  {
                                      tempObj = null;
                                      return;
                                  }

                                  onMouseBtnDownPartPos = tempObj.transform.position;
                              }
                              break;
                    }
                    // Raising the part to the last sibling draws it above the others while
                    // dragged; the old index is restored on release.
                    tempObjSiblingIndex = tempObj.transform.GetSiblingIndex();
                    tempObj.transform.SetSiblingIndex(tempObj.transform.parent.childCount - 1);
                    offset = tempObj.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Stops the part's sway so it does not fight the drag.
                    LeanTween.cancel(tempObj);
                }
            }
            else
            {
                tempObj = null;
            }
        }

        if (Input.GetMouseButton(0))
        {
            if (tileMovePartList.Count > 0)
                return;
            if (tempObj == null)
                return;

            switch (GameModeState)
            {
                case GameMode.nomal:
                    if (isDragging)
                    {
                        tempObj.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
                    }

                    break;
                case GameMode.lockDonePart:
                    //每帧实时兼容鼠标图标超出游戏显示范围时的处理
                    if (isDragging)
                    {
                        // The part moves by the change in clamped pointer position since the last
                        // frame rather than following the pointer, so a pointer outside the clamp
                        // bounds stops the part instead of making it jump.
                        Vector3 v32 = RangeMousePosition(Input.mousePosition);
                        tempObj.transform.position = tempObj.transform.position + Camera.main.ScreenToWorldPoint(v32) - lastMousePosition;
                        lastMousePosition = Camera.main.ScreenToWorldPoint(v32);
                    }
                    break;
            }
        }

        //处理鼠标抬起
        if (Input.GetMouseButtonUp(0))
        {
            // Restores the draw order, tests for snaps on the released part, then clears all drag
            // state.
            if (tempObj == null)
                return;

            tempObj.transform.SetSiblingIndex(tempObjSiblingIndex);
            OnMouseButtonUp(tempObj);
            isDragging = false;
            tempObj = null;
            tempObjSiblingIndex = 0;
            info = new RaycastHit2D();
        }
        #endregion
        // Two Escape presses within ON_QUIT_TIME seconds quit; the first press resets the timer
        // and shows a toast.
        quitTime += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quitTime < ON_QUIT_TIME)
            {
                Application.Quit();
            }
            else
            {
                quitTime = 0;
                GameCtrl.GetInstance().OpenToastUI("再次点击后退键退出游戏!", "", 3f);
            }
            
        }
    }

    /// <summary>
    /// Clamp bounds in screen pixels, set once in Start from the screen size.
    /// </summary>
    float moveRangeTop;
    float moveRangeLeft;
    float moveRangeRight;
    float moveRangeBottom;

    /// <summary>
    /// Clamps x and y of a screen position to the Start bounds and leaves z unchanged; on
    /// 1080x1920, (10, 1900) becomes (75.6, 1728).
    /// </summary>
    public Vector3 RangeMousePosition(Vector3 v3)
    {
        v3.y = v3.y > moveRangeTop ? moveRangeTop : v3.y;
        v3.y = v3.y < moveRangeBottom ? moveRangeBottom : v3.y;
        v3.x = v3.x > moveRangeRight ? moveRangeRight : v3.x;
        v3.x = v3.x < moveRangeLeft ? moveRangeLeft : v3.x;
        return v3;
    }

    private void OnMouseButtonUp(GameObject partT)
    {
        if (partT == null)
            return;

        CheckMove(partT);

    }
    Vector3 lastMousePosition;
    Vector3 onMouseBtnDownPartPos;
    //检测部件是否符合移动条件
    void CheckMove(GameObject part, System.Action onComplete = null)
    {
        // For each tile on the released part, pairs already locked together are skipped and the
        // distance to the twin is recorded. A pair closer than tile_distance but not yet joined is
        // snapped, moving the smaller-area part onto the larger: areas 20000 and 15000 move the
        // 15000 part. In lockDonePart mode only the first such pair snaps per release, and it
        // stops if the other group is already moving.
        dragTileArray = part.GetComponentsInChildren<Tile>();
        int num = 0;
        for (int i = 0; i < dragTileArray.Length; i++)
        {
            Tile t1 = dragTileArray[i];
            Tile t2 = dragTileArray[i].twinsTile;
            if (GameModeState == GameMode.lockDonePart)
            {
                if (t1.transform.parent.GetComponent<Part>().lockPartList.Contains(t2.transform.parent.GetComponent<Part>())) //已锁定不再重复拼图
                {
                    continue;
                }
            }
            m = Vector3.Distance(t1.transform.position, t2.transform.position);
            tileDistanceArray[int.Parse(t1.numName) - 1] = m;
            if (m <= tile_distance && m > Constant.TILE_DISTANCE_MIN)
            {
                num++;
                quality1 = t1.transform.parent.GetComponent<RectTransform>().rect.width * t1.transform.parent.GetComponent<RectTransform>().rect.height;
                quality2 = t2.transform.parent.GetComponent<RectTransform>().rect.width * t2.transform.parent.GetComponent<RectTransform>().rect.height;

                if (GameModeState == GameMode.lockDonePart && num > 1)
                {
                    break;
                }

                if (quality1 > quality2)
                {
                    if (tileMovePartList.Contains(Constant.GetTopPart(t2.transform).gameObject))
                    {
                        break;
                    }
                    TileMoveTo2(t2, t1);

                }
                else
                {
                    if (tileMovePartList.Contains(Constant.GetTopPart(t1.transform).gameObject))
                    {
                        break;
                    }
                    TileMoveTo2(t1, t2);
                }

            }
        }

        // With no snap, tutorial drags snap back to their press position, and otherwise the
        // released group starts swaying again unless it is still tweening.
        if (num == 0)
        {
            if (HelpUI.StepNum == HelpUI.HelpState.HelpStep1 || HelpUI.StepNum == HelpUI.HelpState.HelpStep2 || HelpUI.StepNum == HelpUI.HelpState.HelpStep3)
            {
                tempObj.transform.position = onMouseBtnDownPartPos;
            }

            if (!tileMovePartList.Contains(part))
            {
                PlaySway(Constant.GetTopPart(part.transform).gameObject);
            }
        }

        if (onComplete != null)
        {
            onComplete.Invoke();
        }
    }

    /// <summary>
    /// Moves t1's part, or in lockDonePart mode its whole top-level group, by the vector from t1 to
    /// t2 over moveTime and marks it busy in tileMovePartList. When the tween ends the pair is
    /// locked, its distance recorded and, if joined, the groups are merged. Then either the success
    /// check runs or, in nomal mode, the target part is tested for further snaps.
    /// </summary>
    void TileMoveTo2(Tile t1, Tile t2, System.Action onComplete = null)
    {

        switch (GameModeState)
        {
            case GameMode.nomal:
                LeanTween.cancel(t1.transform.parent.gameObject);
                tileMovePartList.Add(t1.transform.parent.gameObject);
                LeanTween.move(t1.transform.parent.gameObject, t1.transform.parent.transform.position + (t2.transform.position - t1.transform.position), moveTime).setOnComplete(() =>
                {
                    Debug.Log("t1 - t2 " + (t1.transform.position - t2.transform.position).magnitude);
                    // In nomal mode the tween repeats until the tiles are within
                    // TILE_DISTANCE_MIN, for example if the target moved during the tween.
                    if ((t1.transform.position - t2.transform.position).magnitude > Constant.TILE_DISTANCE_MIN)
                    {
                        TileMoveTo2(t1, t2, onComplete);
                        return;
                    }

                    tileMovePartList.Remove(t1.transform.parent.gameObject);
                    if (GameModeState == GameMode.lockDonePart)
                    {
                        t1.transform.parent.GetComponent<Part>().lockPartList.Add(t2.transform.parent.GetComponent<Part>());
                        t2.transform.parent.GetComponent<Part>().lockPartList.Add(t1.transform.parent.GetComponent<Part>());
                    }

                    m = (t1.transform.position - t2.transform.position).magnitude;
                    tileDistanceArray[int.Parse(t1.numName) - 1] = m;
                    if (GameModeState == GameMode.lockDonePart && m < Constant.TILE_DISTANCE_MIN)
                    {
                        Constant.MergePart(model.transform, Constant.GetTopPart(t2.transform), Constant.GetTopPart(t1.transform));
                    }

                    LeanTween.cancel(t1.transform.parent.gameObject);
                    LeanTween.cancel(t2.transform.parent.gameObject);
                    switch (GameModeState)
                    {
                        case GameMode.nomal:
                            if (IsNoMovePart(t2))
                            {
                                CheckSuccess();
                            }
                            else
                            {
                                CheckMove(t2.transform.parent.gameObject);
                            }
                            break;
                        case GameMode.lockDonePart:
                            CheckSuccess();
                            break;
                    }
                    if (onComplete!=null)
                    {
                        onComplete.Invoke();
                    }
                });
                break;
            case GameMode.lockDonePart:
                Transform t = Constant.GetTopPart(t1.transform.parent);
                LeanTween.cancel(t.gameObject);
                LeanTween.cancel(Constant.GetTopPart(t2.transform.parent).gameObject);
                tileMovePartList.Add(t.gameObject);
                LeanTween.move(t.gameObject, t.transform.position + (t2.transform.position - t1.transform.position), moveTime).setOnComplete(() =>
                {
                    tileMovePartList.Remove(t.gameObject);
                    if (GameModeState == GameMode.lockDonePart)
                    {
                        t1.transform.parent.GetComponent<Part>().lockPartList.Add(t2.transform.parent.GetComponent<Part>());
                        t2.transform.parent.GetComponent<Part>().lockPartList.Add(t1.transform.parent.GetComponent<Part>());
                    }

                    m = (t1.transform.position - t2.transform.position).magnitude;
                    tileDistanceArray[int.Parse(t1.numName) - 1] = m;
                    if (GameModeState == GameMode.lockDonePart && m < Constant.TILE_DISTANCE_MIN)
                    {
                        // A preset effect position for this part pair is tried first. If
                        // PlayMergeEffect returns false, the effect goes between the parts
                        // weighted by area: with areas q1 = 30000 and q2 = 10000 it sits a quarter
                        // of the way from t2's part toward t1's part.
                        if (!GameCtrl.GetInstance().PlayMergeEffect(GetMergeEffectPos(t1.transform.parent.GetComponent<Part>().siblingIndex, t2.transform.parent.GetComponent<Part>().siblingIndex)))
                        {
                            float quality1 = t1.transform.parent.GetComponent<RectTransform>().rect.width * t1.transform.parent.GetComponent<RectTransform>().rect.height;
                            float quality2 = t2.transform.parent.GetComponent<RectTransform>().rect.width * t2.transform.parent.GetComponent<RectTransform>().rect.height;
                            GameCtrl.GetInstance().PlayMergeEffect((t2.transform.parent.position + (t1.transform.parent.position - t2.transform.parent.position) * (quality2 / (quality1 + quality2))));
                        }
                        
                        // Merging runs after the effect position is computed, because the effect
                        // uses the parts' positions before they are regrouped.
                        Constant.MergePart(model.transform, Constant.GetTopPart(t2.transform), Constant.GetTopPart(t1.transform));
                    }

                    LeanTween.cancel(t1.transform.parent.gameObject);
                    LeanTween.cancel(t2.transform.parent.gameObject);
                    switch (GameModeState)
                    {
                        case GameMode.nomal:
                            if (IsNoMovePart(t2))
                            {
                                CheckSuccess();
                            }
                            else
                            {
                                CheckMove(t2.transform.parent.gameObject);
                            }
                            break;
                        case GameMode.lockDonePart:
                            CheckSuccess();
                            break;
                    }
                    if (onComplete != null)
                    {
                        onComplete.Invoke();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Converts zero-based sibling indices to one-based and puts the smaller first, so indices 4
    /// and 1 give the key "2-5" for the model's preset effect positions.
    /// </summary>
    public List<Vector3> GetMergeEffectPos(int id1, int id2)
    {
        id1 = id1 + 1;
        id2 = id2 + 1;
              string pos;
        if (id1 > id2)
        {
            pos = id2 + "-" + id1;
        }
        else
        {
            pos = id1 + "-" + id2;
        }
        
        return model.GetComponent<Model>().CheckMergeEffectPos(pos);

    }

    /// <summary>
    /// True only when every tile on the part is within TILE_DISTANCE_MIN of its twin.
    /// </summary>
    bool IsNoMovePart(Tile t)
    {
        Tile[] tiles = t.transform.parent.GetComponentsInChildren<Tile>();
        foreach (Tile ti in tiles)
        {
            if (ti.GetTwinsTileDistance() > Constant.TILE_DISTANCE_MIN)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// In nomal mode the puzzle is solved when every recorded pair distance is below
    /// TILE_DISTANCE_MIN. In lockDonePart mode it is solved when merging has left a single child
    /// under the model.
    /// </summary>
    void CheckSuccess()
    {
        int num = 0;
        for (int i = 0; i < tileDistanceArray.Length; i++)
        {
            if (tileDistanceArray[i] < Constant.TILE_DISTANCE_MIN)
                num++;
        }
        switch (GameModeState)
        {
            case GameMode.nomal:
        if (num == tileDistanceArray.Length)
        {
            isSuccess = true;
                    PlaySuccessAnimation();
        }
                break;
            case GameMode.lockDonePart:
                if (model.transform.childCount == 1)
                {
                    isSuccess = true;
                    PlaySuccessAnimation();
                }
                break;
        }
    }

    /// <summary>
    /// Builds a world-space bounding box from every part's half-size along x and y, starting from
    /// part 0, and moves the model by minus its centre so the box centre ends at the world origin;
    /// with x from -1 to 3, the centre is 1 and the model shifts 1 left. After a 0.66 s delay and a
    /// 0.5 s move it vibrates and reports the win with the level's server ID.
    /// </summary>
    private void PlaySuccessAnimation()
    {
        LeanTween.cancel(model);
        Vector3 v = new Vector3();
        Vector3 maxV = new Vector3();
        Vector3 minV = new Vector3();

        Transform t = model.GetComponent<Model>().partArray[0].transform;
        Vector2 v1 = model.GetComponent<Model>().partArray[0].GetComponent<RectTransform>().sizeDelta;
        maxV.x = t.TransformPoint(new Vector3(v1.x * 0.5f, 0, 0)).x;
        maxV.y = t.TransformPoint(new Vector3(0, v1.y * 0.5f, 0)).y;
        minV.x = t.TransformPoint(new Vector3(-v1.x * 0.5f, 0, 0)).x;
        minV.y = t.TransformPoint(new Vector3(0, -v1.y * 0.5f, 0)).y;

        for (int i = 0; i < model.GetComponent<Model>().partArray.Length; i++)
        {
            Transform t2 = model.GetComponent<Model>().partArray[i].transform;
            Vector2 v2 = model.GetComponent<Model>().partArray[i].GetComponent<RectTransform>().sizeDelta;
            maxV.x = t2.TransformPoint(new Vector3(v2.x * 0.5f, 0, 0)).x > maxV.x ? t2.TransformPoint(new Vector3(v2.x * 0.5f, 0, 0)).x : maxV.x;
            maxV.y = t2.TransformPoint(new Vector3(0, v2.y * 0.5f, 0)).y > maxV.y ? t2.TransformPoint(new Vector3(0, v2.y * 0.5f, 0)).y : maxV.y;
            minV.x = t2.TransformPoint(new Vector3(-v2.x * 0.5f, 0, 0)).x < minV.x ? t2.TransformPoint(new Vector3(-v2.x * 0.5f, 0, 0)).x : minV.x;
            minV.y = t2.TransformPoint(new Vector3(0, -v2.y * 0.5f, 0)).y < minV.y ? t2.TransformPoint(new Vector3(0, -v2.y * 0.5f, 0)).y : minV.y;
        }
        v = (maxV + minV) * 0.5f;

        v = -v;
        GameCtrl.GetInstance().PlaySuccessEffect();
        LeanTween.move(model, model.transform.position + v, 0.5f).setOnComplete(() =>
        {
            NativeUtils.SetVibrator(260);
            ConnectManager.GetInstance().GameWin(DataManager.GetLevelServerID(LevelDataIndex));
        }).delay = 0.66f;
    }

    public void RewardRedEnvelopeRefreshMainUI(GameInfoS2C userInfo)
    {
        CheckShowOnlineREBtns(userInfo);
    }

    /// <summary>
    /// Adds or removes buttons until the child count matches the data, then initialises child i
    /// with entry i. DestroyImmediate removes a child at once, so GetChild(0) returns the next
    /// button on each pass; with 3 buttons and 1 entry, two are removed.
    /// </summary>
    public void InitOnlineREBtns(GameInfoS2C.RedPacketsInfo[] uiData)
    {
        int subNum = uiData.Length - onlineREGroup.transform.childCount;
        if (subNum != 0)
        {
            if (subNum > 0)
            {
                for (int i = 0; i < subNum; i++)
                {
                    Instantiate(onlineREBtnPrf, onlineREGroup.transform);
                }
            }
            else
            {
                for (int i = 0; i < -subNum; i++)
                {
                    DestroyImmediate(onlineREGroup.transform.GetChild(0).gameObject);
                }
            }

        }

        for (int i = 0; i < uiData.Length; i++)
        {
            onlineREGroup.transform.GetChild(i).GetComponent<OnlineREBtn>().Init(uiData[i]);
        }

    }

    void CheckShowOnlineREBtns(GameInfoS2C data)
    {       
        InitOnlineREBtns(data.red_packets);
    }

    /// <summary>
    /// Finds the ad entry whose id is the position's enum value plus one, so value 0 matches id 1.
    /// The ad is scheduled with probability rate, so 0.3 gives about 30%, after a delay given in
    /// milliseconds. The result means "scheduled", not "shown", and a missing config returns false.
    /// </summary>
    public bool CheckShowInsterAd(GameConfS2C.InsterAdPosType ty, System.Action<JObject> onComplete = null)
    {
        Debug.Log("----------------CheckShowInsterAd inster_ad_conf Count " + ty);

        GameConfS2C.InsterAdConfItem adConfData = configData?.GetInsterAdConfData().Find(f =>
        {
            return f.id == (int)ty + 1;
        });

        if (adConfData == null || UnityEngine.Random.Range(0f, 1f) >= adConfData.rate)
            return false;
        
        LeanTween.delayedCall(adConfData.delay * 0.001f, () =>
        {
            NativeUtils.ShowInsterAd(ty.ToString(), onComplete);
        });
        return true;
    }

    /// <summary>
    /// Asks for stages starting at startStage. An empty or null list ends the chain silently. The
    /// current-batch list is replaced while the cumulative list is appended. The first call updates
    /// the whole data bundle and later calls only download images, and CheckLoadNextLevelsAsset may
    /// then request another batch at once. Errors open the error UI.
    /// </summary>
    public void LoadLevelList(int startStage, bool isFirst = true)
    {
        LevelListC2S reqData = new LevelListC2S();
        reqData.start_stage = startStage;
        NetUtils.Instance.PostRequest(Constant.LEVEL_LIST, reqData, (NetMessageS2C<LevelListS2C> res) => {
            LevelListS2C jo = res.data;
            if (jo.stages == null || jo.stages.Length == 0)
             return;

            // The stages are copied into a new array before both DataManager lists take them.
            LevelListS2C.StagesItem[] datarows = new LevelListS2C.StagesItem[jo.stages.Length];
            for (int i = 0; i < datarows.Length; i++)
            {
                datarows[i] = jo.stages[i];
            }

            DataManager.CurrentLevelJoList.Clear();
            DataManager.CurrentLevelJoList.AddRange(datarows);
            DataManager.LevelJoList.AddRange(datarows);

            if (isFirst)
            {
                GameMain.GetInstance().StartUpdateAllBundle(jo);
            }
            else
            {
                GameMain.GetInstance().LoadABs(jo.stages);
            }
            GameMain.GetInstance().CheckLoadNextLevelsAsset();
 
        }, (string error) => {        
            GameCtrl.GetInstance().OpenErrorUI();
        });

    }
}
