/*
 * Builds the game scene and registers the prefabs its scripts load. RegisterPrefabs stores one
 * factory per resource path, with one model per level. Build creates the camera, canvas,
 * controller objects, main menu, full-screen panels, effects and guide, and fills the scripts'
 * fields directly. Objects that should exist only as assets are made inside Asset, which sets
 * Player.CreatingAssets around the builder. Scene object names are also the paths that Program's
 * commands use, such as Canvas/GameMenu/settingBtn. Renaming an object changes those paths.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene OneScene as the editor would have laid it out: the objects the scripts find by name, each screen with
/// its script, the references the scene assigns, and the prefabs the scripts load or instantiate.
/// </summary>
public static class GameScene
{
    public const string Name = "OneScene";

    /// <summary>
    /// levels comes from Program, which counts the mapData-*.json files. With 3 files, this
    /// registers Prefabs/Level/Model1 through Model3 next to the shared ModelPrefab.
    /// </summary>
    public static void RegisterPrefabs(int levels)
    {
        Resources.RegisterPrefab("Prefabs/ModelPrefab", () => Model("ModelPrefab"));
        for (int n = 1; n <= levels; n++)
        {
            // name is declared inside the loop, so each lambda captures its own copy. The factory
            // for n = 2 builds "Model2", not the name from the last iteration.
            string name = "Model" + n;
            Resources.RegisterPrefab("Prefabs/Level/" + name, () => Model(name));
        }
        // The tile prefab has the tag "Tile", an Image, a Text child and a Tile script. Its 40×40
        // BoxCollider2D matches the node's 40×40 size, and Program's show prints the centre of
        // that collider.
        Resources.RegisterPrefab("Prefabs/TilePrefab", () =>
        {
            GameObject tile = Node("TilePrefab", null, 0, 0, 40, 40);
            tile.tag = "Tile";
            tile.AddComponent<Image>();
            tile.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
            tile.AddComponent<Tile>();
            Label("Text", tile.transform);
            return tile;
        });
        // The audio controller prefab is a tagged root with five named clips and three AudioSource
        // children. The children are bgmAS, effectsAS and onClickAS, one per field.
        Resources.RegisterPrefab("Prefabs/Audio/AudioCtrl", () =>
        {
            var go = new GameObject("AudioCtrl") { tag = "AudioCtrl" };
            AudioCtrl audio = go.AddComponent<AudioCtrl>();
            // Each clip gets only a name and a length in seconds, for example 60 for bgm and 0.2
            // for click.
            audio.bgm = new AudioClip { name = "bgm", length = 60 };
            audio.click = new AudioClip { name = "click", length = 0.2f };
            audio.merge = new AudioClip { name = "merge", length = 0.5f };
            audio.reward = new AudioClip { name = "reward", length = 1 };
            audio.win = new AudioClip { name = "win", length = 2 };
            audio.bgmAS = Source("bgmAS", go.transform);
            audio.effectsAS = Source("effectsAS", go.transform);
            audio.onClickAS = Source("onClickAS", go.transform);
            return go;
        });
    }

    /// <summary>
    /// Creates a child object that holds only an AudioSource and returns the component. SetParent
    /// with false keeps the child's local transform as created.
    /// </summary>
    private static AudioSource Source(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<AudioSource>();
    }

    /// <summary>Prefab references the scene holds (assets: not in the scene until instantiated).</summary>
    private static T Asset<T>(System.Func<T> build)
    {
        // The flag is set only for the duration of build().
        Player.CreatingAssets = true;
        // finally clears the flag even if build throws. Without it, every object created
        // afterwards would still be built with CreatingAssets set.
        try
        {
            return build();
        }
        finally
        {
            Player.CreatingAssets = false;
        }
    }

    /// <summary>
    /// Build fills script fields by direct assignment, so they are set before the first
    /// Player.Frame runs any Start. The order of screens under the canvas follows the order of the
    /// calls below.
    /// </summary>
    public static void Build()
    {
        Camera();
        GameObject canvasObj = Canvas();
        Transform canvas = canvasObj.transform;

        GameObject mainObj = new GameObject("GameMain");
        // GameMain and GameCtrl share the GameMain object. ctrl is passed to the withdraw and
        // settings builders so that their button lambdas can call it.
        GameMain main = mainObj.AddComponent<GameMain>();
        GameCtrl ctrl = mainObj.AddComponent<GameCtrl>();

        GameObject sentObj = new GameObject("SentManager");
        // SentManager and ConnectManager likewise share one root object outside the canvas.
        sentObj.AddComponent<SentManager>();
        sentObj.AddComponent<ConnectManager>();

        // 主界面
        Transform menu = Node("GameMenu", canvas, 0, 0, 1080, 1920).transform;
        // This button and the other buttons in btnGroup get no handler here, only a name and a
        // position under their parent.
        Btn("settingBtn", menu, 460, 700);
        Node("onlineREGroup", menu, -420, 500, 160, 600);
        // The btnGroup children are spaced 100 apart, from y 400 down to -400.
        Transform btnGroup = Node("btnGroup", menu, 420, 300, 160, 900).transform;
        Btn("signInBtn", btnGroup, 0, 400);
        Btn("doudouBtn", btnGroup, 0, 300);
        Btn("cbdBtn", btnGroup, 0, 200);
        Btn("xwBtn", btnGroup, 0, 100);
        Btn("mgBtn", btnGroup, 0, 0);

        Button insterBtn = Btn("insterREBtn", btnGroup, 0, -100);
        // The script's image group, time image and timer text are all created as children of the
        // button it sits on.
        InsterREBtn inster = insterBtn.gameObject.AddComponent<InsterREBtn>();
        inster.imageGroup = Node("imageGroup", insterBtn.transform).transform;
        inster.timeImage = Img("timeImage", insterBtn.transform);
        inster.timerText = Label("timerText", insterBtn.transform);

        Button poolBtn = Btn("poolGoldBtn", btnGroup, 0, -200);
        PoolGoldBtn pool = poolBtn.gameObject.AddComponent<PoolGoldBtn>();
        pool.poolGoldText = Label("poolGoldText", poolBtn.transform);
        pool.poolGoldText.gameObject.AddComponent<ContentSizeFitter>();
        // The red dot sits at the button's top-right offset (60, 30), measures 20×20 and starts
        // inactive.
        pool.redDot = Img("redDot", poolBtn.transform, 60, 30, 20, 20);
        pool.redDot.gameObject.SetActive(false);
        main.poolGoldBtn = poolBtn;

        Button shanhu = Btn("ShanhuBtn", btnGroup, 0, -300);
        // Both light images are named shanhuLight. Their paths still differ because one sits under
        // ShanhuBtn and the other under UpTaskBtn.
        Image shanhuLight = Img("shanhuLight", shanhu.transform);
        shanhu.gameObject.AddComponent<ShanhuBtn>().shanhuLight = shanhuLight;
        Button upTask = Btn("UpTaskBtn", btnGroup, 0, -400);
        Image upLight = Img("shanhuLight", upTask.transform);
        upTask.gameObject.AddComponent<UpTaskBtn>().shanhuLight = upLight;

        main.resetBtn = Btn("resetBtn", menu, -300, -760);
        main.testBtn = Btn("testBtn", menu, 0, -860);
        // testBtn and testImage are deactivated. Program.Find requires activeInHierarchy, so a tap
        // command cannot reach them.
        main.testBtn.gameObject.SetActive(false);
        Button promptObj = Btn("promptBtn", menu, 300, -760);
        PromptButton prompt = promptObj.gameObject.AddComponent<PromptButton>();
        prompt.btnImage = Img("btnImage", promptObj.transform);
        prompt.numText = Label("numText", promptObj.transform, "", 50, 40);
        prompt.playerImg = Img("playerImg", promptObj.transform, 50, 40, 40, 40).gameObject;
        // The tips panel is created with Node's final argument false. tipsText and tipsCloseBtn
        // are its children and share whatever state it has.
        prompt.tipsObj = Node("tipsObj", promptObj.transform, 0, 120, 400, 80, false);
        prompt.tipsText = Label("tipsText", prompt.tipsObj.transform);
        prompt.tipsCloseBtn = Btn("tipsCloseBtn", prompt.tipsObj.transform, 180, 30);
        main.promptBtn = prompt;
        main.levelText = Label("levelText", menu, "", 0, 780);
        main.nextRedEnvelopeLevelText = Label("nextRedEnvelopeLevelText", menu, "", 0, 720);
        main.testImage = Img("testImage", menu);
        main.testImage.gameObject.SetActive(false);

        // 金币、奖券、金额
        Transform numInfo = Node("numInfo", canvas, 0, 860, 1080, 120).transform;
        Label("amountText", numInfo, "", 300, 0);
        Text goldText = Label("goldText", numInfo, "", -300, 0);
        // goldIcon is a child of the goldText label, so its (-180, 0) offset is measured from the
        // label.
        Img("goldIcon", goldText.transform, -180, 0, 60, 60);
        Label("payTicketText", numInfo, "", 0, 0);
        Btn("withdrawBtn", numInfo, 460, 0);
        Btn("rewardBtn", numInfo, -460, 0);
        Img("diamondImage", numInfo, 100, 0, 60, 60);
        Img("goldImage", numInfo, -420, 0, 60, 60);

        Transform lowBar = Node("lowBar", canvas, 0, -880, 1080, 160).transform;
        Btn("myButton", lowBar, 300, 0);
        Btn("homeButton", lowBar, 0, 0);
        Button taskButton = Btn("taskButton", lowBar, -300, 0);
        // The task red dot is a 30×30 child of the task button with a Text child of its own, and
        // it starts inactive.
        main.taskRedDot = Img("taskRedDot", taskButton.transform, 60, 30, 30, 30).gameObject;
        Label("Text", main.taskRedDot.transform);
        main.taskRedDot.SetActive(false);

        // The button is built with a null parent inside Asset, so it has no place under the
        // canvas. GameMain receives the OnlineREBtn component along with its own imageGroup,
        // timeImage and timerText children.
        main.onlineREBtnPrf = Asset(() =>
        {
            Button b = Btn("onlineREBtn", null);
            OnlineREBtn re = b.gameObject.AddComponent<OnlineREBtn>();
            re.imageGroup = Node("imageGroup", b.transform).transform;
            re.timeImage = Img("timeImage", b.transform);
            re.timerText = Label("timerText", b.transform);
            return re;
        });

        // 各界面（场景中默认隐藏）
        BuildWithdrawUI(canvas, ctrl);
        BuildRedEnvelopeUIs(canvas);
        BuildRecordsUI(canvas);
        BuildSuccessUIs(canvas);

        // LoadingUI is created with the false flag. Its slider and errorText are children, and
        // errorText is also handed to GameMain.
        GameObject loading = Node("LoadingUI", canvas, 0, 0, 1080, 1920, false);
        Node<Slider>("loadingBar", loading.transform, 0, -600, 800, 40);
        main.errorText = Label("errorText", loading.transform, "", 0, -500);

        BuildSettingUIs(canvas, ctrl);
        BuildRewardUIs(canvas);

        GameObject error = Node("ErrorUI", canvas, 0, 0, 1080, 1920, false);
        // The error panel is created with the false flag. Its restart and close buttons are handed
        // to the ErrorUI script.
        ErrorUI errorUI = error.AddComponent<ErrorUI>();
        Label("title", error.transform, "网络异常，请重新进入游戏", 0, 200);
        errorUI.restartBtn = Btn("restartBtn", error.transform, 0, -100);
        errorUI.closeBtn = Btn("closeBtn", error.transform, 400, 400);

        // 特效
        GameObject effectsObj = Node("EffectsManager", canvas, 0, 0, 1080, 1920);
        EffectsManager effects = effectsObj.AddComponent<EffectsManager>();
        effects.effectPool = Node("EffectsPool", effectsObj.transform);
        effects.effectGroup = Node("EffectGroup", effectsObj.transform);
        effects.flyGoldPrf = Asset(() => Img("flyGold", null, 0, 0, 60, 60).gameObject);
        effects.addPoolGoldPrf = Asset(() => PrefabWithLabel("addPoolGold"));
        effects.goldToPoolEffectPrf = Asset(() => PrefabWithLabel("goldToPoolEffect"));

        // The toast prefab carries a CanvasGroup next to ToastUI. ToastUI's toast field points
        // back at its own root object.
        ctrl.toastUIPrf = Asset(() =>
        {
            GameObject toast = Node("ToastUI", null, 0, 0, 800, 200);
            toast.AddComponent<CanvasGroup>();
            ToastUI t = toast.AddComponent<ToastUI>();
            t.toast = toast;
            t.textTitle = Label("textTitle", toast.transform, "", 0, 50);
            t.textContent = Label("textContent", toast.transform, "", 0, -30);
            return toast;
        });
        ctrl.rewardPrf = Asset(() => Img("reward", null, 0, 0, 60, 60).gameObject);
        ctrl.diamondPrf = Asset(() => Img("diamond", null, 0, 0, 60, 60).gameObject);
        // Both Spine effects are SkeletonAnimation components built as assets. Only successEffect
        // then has placeholderDuration set, to 1.5, on the returned component. mergeEffect keeps
        // its default.
        ctrl.mergeEffect = Asset(() => Node<SkeletonAnimation>("mergeEffect", null));
        ctrl.successEffect = Asset(() => Node<SkeletonAnimation>("successEffect", null));
        ctrl.successEffect.placeholderDuration = 1.5f;
        // Each reward icon field gets its own Blank() result.
        ctrl.rewardIconDiamond = Blank();
        ctrl.rewardIconGold = Blank();
        ctrl.rewardIconIpad = Blank();
        ctrl.rewardIconIphone = Blank();
        ctrl.rewardIconHelp = Blank();
        ctrl.rewardIconTelephoneCharge5 = Blank();
        ctrl.rewardIconTelephoneCharge100 = Blank();

        // 新手引导
        GameObject guideMask = Node("GuideMask", canvas, 0, 0, 1080, 1920, false);
        guideMask.AddComponent<Guide>();
        Node("hole", guideMask.transform, 0, 0, 200, 200);
        // HelpUI itself is not given the false flag. Its holeMask child is, and its hand image is
        // deactivated right after creation.
        GameObject help = Node("HelpUI", canvas, 0, 0, 1080, 1920);
        HelpUI helpUI = help.AddComponent<HelpUI>();
        helpUI.holeMask = Node("holeMask", help.transform, 0, 0, 1080, 1920, false);
        Img("hand", help.transform, 0, 0, 120, 120).gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a 200×60 root with a Text child named Text. It is used only for the two effect
    /// prefabs, which pass it through Asset.
    /// </summary>
    private static GameObject PrefabWithLabel(string name)
    {
        GameObject go = Node(name, null, 0, 0, 200, 60);
        Label("Text", go.transform);
        return go;
    }

    /// <summary>
    /// The close and record buttons capture ctrl in lambdas that run at click time. The record
    /// button passes null to OpenWithdrawalsRecordUI.
    /// </summary>
    private static void BuildWithdrawUI(Transform canvas, GameCtrl ctrl)
    {
        GameObject withdraw = Node("WithdrawUI", canvas, 0, 0, 1080, 1920, false);
        Btn("closeBtn", withdraw.transform, 460, 860, () => ctrl.CloseWithdrawUI());
        Btn("recordBtn", withdraw.transform, 380, 700, () => ctrl.OpenWithdrawalsRecordUI(null));
        GameObject pad = Node("PadUserInfo", withdraw.transform, 0, 600, 1000, 300);
        PadUserInfo info = pad.AddComponent<PadUserInfo>();
        // The login prompt and the user name share position (0, 60).
        info.textLoginTitle = Label("textLoginTitle", pad.transform, "登录后可提现", 0, 60);
        info.textUserName = Label("textUserName", pad.transform, "", 0, 60);
        info.imgAvatar = Img("imgAvatar", pad.transform, -400, 60, 120, 120);
        // spDefaultAvatar is a 120×120 Blank, the same size as the imgAvatar image.
        info.spDefaultAvatar = Blank(120, 120);
        info.btnLoginWx = Btn("btnLoginWx", pad.transform, 300, 60);
        info.objGoldInfo = Node("objGoldInfo", pad.transform, 0, -60, 600, 60);
        // objGoldInfo gets a ContentSizeFitter, and textGold is its only child.
        info.objGoldInfo.AddComponent<ContentSizeFitter>();
        info.textGold = Label("textGold", info.objGoldInfo.transform);
        info.textMoney = Label("textMoney", pad.transform, "", 0, -120);
        info.textMoneyDesc = Label("textMoneyDesc", pad.transform, "", 300, -120);
    }

    /// <summary>
    /// Builds two red-envelope panels with the same layout: a title at y 300, a close button at
    /// (400, 400) and a reward button at (0, -200). Each is created with the false flag.
    /// </summary>
    private static void BuildRedEnvelopeUIs(Transform canvas)
    {
        GameObject online = Node("OnlineRedEnvelopeUI", canvas, 0, 0, 1080, 1920, false);
        OnlineRedEnvelopeUI onlineUI = online.AddComponent<OnlineRedEnvelopeUI>();
        Label("title", online.transform, "限时红包", 0, 300);
        onlineUI.closeBtn = Btn("closeBtn", online.transform, 400, 400);
        onlineUI.rewardBtn = Btn("rewardBtn", online.transform, 0, -200);

        GameObject inster = Node("InsterRedEnvelopeUI", canvas, 0, 0, 1080, 1920, false);
        InsterRedEnvelopeUI insterUI = inster.AddComponent<InsterRedEnvelopeUI>();
        Label("title", inster.transform, "金币红包", 0, 300);
        insterUI.closeBtn = Btn("closeBtn", inster.transform, 400, 400);
        insterUI.rewardBtn = Btn("rewardBtn", inster.transform, 0, -200);
    }

    /// <summary>
    /// Builds the records panel with two tab buttons. Each tab has a two-entry sprite array, as do
    /// the background and panel images. It also builds a row prefab for list entries.
    /// </summary>
    private static void BuildRecordsUI(Transform canvas)
    {
        GameObject records = Node("WithdrawalsRecordUI", canvas, 0, 0, 1080, 1920, false);
        WithdrawalsRecordUI ui = records.AddComponent<WithdrawalsRecordUI>();
        ui.btnBg = Img("btnBg", records.transform, 0, 760, 800, 100);
        ui.panelBg = Img("panelBg", records.transform, 0, 0, 1000, 1400);
        ui.btnClose = Btn("btnClose", records.transform, 460, 860);
        ui.withdrawBtn = Btn("withdrawBtn", records.transform, -200, 760);
        ui.goldBtn = Btn("goldBtn", records.transform, 200, 760);
        ui.btnBgSA = Sprites(2);
        ui.panelSA = Sprites(2);
        ui.goldBtnSA = Sprites(2);
        ui.withdrawBtnSA = Sprites(2);
        ui.textNoRecord = Label("textNoRecord", records.transform, "暂无记录", 0, 0).gameObject;
        // The panel array is ordered WithdrawPanel then GoldPanel. Index 0 is the withdraw list
        // and index 1 is the gold list.
        ui.objRecordPanelA = new[] { RecordPanel("WithdrawPanel", records.transform), RecordPanel("GoldPanel", records.transform) };
        ui.prefabRecordItem = Asset(() =>
        {
            // The record row is built as an asset. textRecordNum and textGoldName share (0, 0),
            // and textRecordStatus and textGoldNum share (300, 0).
            GameObject row = Node("RecordItem", null, 0, 0, 900, 100);
            WithdrawRecordItem item = row.AddComponent<WithdrawRecordItem>();
            item.textRecordTime = Label("textRecordTime", row.transform, "", -300, 0);
            item.textRecordNum = Label("textRecordNum", row.transform, "", 0, 0);
            item.textRecordStatus = Label("textRecordStatus", row.transform, "", 300, 0);
            item.textGoldName = Label("textGoldName", row.transform, "", 0, 0);
            item.textGoldNum = Label("textGoldNum", row.transform, "", 300, 0);
            item.goldIcon = Img("goldIcon", row.transform, 400, 0, 40, 40);
            // These are RGB values from 0 to 1. The normal colour is a brown (0.48, 0.33, 0.23)
            // and the red one is (0.94, 0.26, 0.26).
            item.colorNormalText = new Color(0.48f, 0.33f, 0.23f);
            item.colorRedText = new Color(0.94f, 0.26f, 0.26f);
            return row;
        });
    }

    /// <summary>
    /// Each panel holds ScrollView, which holds Content. The ScrollRect's content field is linked
    /// to Content, and Content stacks children with a VerticalLayoutGroup.
    /// </summary>
    private static WithdrawRecordPanel RecordPanel(string name, Transform parent)
    {
        GameObject panel = Node(name, parent, 0, -50, 900, 1200);
        GameObject view = Node("ScrollView", panel.transform, 0, 0, 900, 1200);
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        // Program.Drag calls OnEndDrag only on IEndDragHandler components of the ScrollRect's own
        // object. A handler for this list therefore has to sit on ScrollView, not on the panel.
        view.AddComponent<WithdrawalsRecordPanelScrollView>();
        GameObject content = Node("Content", view.transform, 0, 0, 900, 1200);
        content.AddComponent<VerticalLayoutGroup>();
        // The cast needs Node's transform to be a RectTransform. Otherwise it throws
        // InvalidCastException.
        scroll.content = (RectTransform)content.transform;
        return panel.AddComponent<WithdrawRecordPanel>();
    }

    private static void BuildSuccessUIs(Transform canvas)
    {
        // The success panel puts freeRewardBtn at (0, -300), the same spot as the timeInfo node,
        // with rewardADBtn above it at -150.
        GameObject success = Node("SuccessUI", canvas, 0, 0, 1080, 1920, false);
        SuccessUI ui = success.AddComponent<SuccessUI>();
        ui.goldNumText = Label("goldNumText", success.transform, "", 0, 200);
        ui.timeInfo = Node("timeInfo", success.transform, 0, -300, 300, 80);
        ui.timeText = Label("timeText", ui.timeInfo.transform);
        ui.freeRewardBtn = Btn("freeRewardBtn", success.transform, 0, -300);
        ui.rewardADBtn = Btn("rewardADBtn", success.transform, 0, -150);
        ui.closeBtn = Btn("closeBtn", success.transform, 400, 500);

        GameObject simple = Node("SimpleSuccessUI", canvas, 0, 0, 1080, 1920, false);
        SimpleSuccessUI simpleUI = simple.AddComponent<SimpleSuccessUI>();
        simpleUI.rewardBtn = Btn("rewardBtn", simple.transform, 0, -200);
        // numBtnText is a child of the simple panel's reward button, so it moves with the button.
        simpleUI.numBtnText = Label("numBtnText", simpleUI.rewardBtn.transform);
    }

    /// <summary>
    /// Builds the settings panel and the five panels reached from it. Each panel is created with
    /// the false flag, and each script's buttons and texts are assigned on the spot.
    /// </summary>
    private static void BuildSettingUIs(Transform canvas, GameCtrl ctrl)
    {
        GameObject setting = Node("SettingUI", canvas, 0, 0, 1080, 1920, false);
        SettingUI ui = setting.AddComponent<SettingUI>();
        ui.closeBtns = Btn("closeBtns", setting.transform, 400, 600);
        ui.audioSettingBtn = Btn("audioSettingBtn", setting.transform, 200, 400);
        ui.vibratorSettingBtn = Btn("vibratorSettingBtn", setting.transform, 200, 300);
        ui.userAgreementBtn = Btn("userAgreementBtn", setting.transform, 0, 200);
        ui.privacyPolicyBtn = Btn("privacyPolicyBtn", setting.transform, 0, 100);
        ui.aboutBtn = Btn("aboutBtn", setting.transform, 0, 0);
        ui.signoutBtn = Btn("signoutBtn", setting.transform, 0, -100);
        ui.accountCancellationBtn = Btn("accountCancellationBtn", setting.transform, 0, -200);
        ui.versionText = Label("versionText", setting.transform, "", 0, -300);
        ui.emailText = Label("emailText", setting.transform, "", 0, -360);
        // audioSA and vibratorSA each get a two-entry sprite array.
        ui.audioSA = Sprites(2);
        ui.vibratorSA = Sprites(2);

        GameObject agreement = Node("UserAgreementUI", canvas, 0, 0, 1080, 1920, false);
        UserAgreementUI agreementUI = agreement.AddComponent<UserAgreementUI>();
        agreementUI.closeBtns = Btn("closeBtns", agreement.transform, 460, 860);
        // The agreement and privacy panels share one layout: a 1000×1600 RectTransform content
        // with infoText inside it, a slider, and a close button at (460, 860).
        agreementUI.content = (RectTransform)Node("content", agreement.transform, 0, 0, 1000, 1600).transform;
        agreementUI.infoText = Label("infoText", agreementUI.content);
        agreementUI.loadingBar = Node<Slider>("loadingBar", agreement.transform);

        GameObject privacy = Node("PrivacyPolicyUI", canvas, 0, 0, 1080, 1920, false);
        PrivacyPolicyUI privacyUI = privacy.AddComponent<PrivacyPolicyUI>();
        privacyUI.closeBtns = Btn("closeBtns", privacy.transform, 460, 860);
        privacyUI.content = (RectTransform)Node("content", privacy.transform, 0, 0, 1000, 1600).transform;
        privacyUI.infoText = Label("infoText", privacyUI.content);
        privacyUI.loadingBar = Node<Slider>("loadingBar", privacy.transform);

        GameObject cancel = Node("AccountCancellationUI", canvas, 0, 0, 1080, 1920, false);
        AccountCancellationUI cancelUI = cancel.AddComponent<AccountCancellationUI>();
        Label("title", cancel.transform, "注销后账户信息将被删除，确定注销吗？", 0, 200);
        cancelUI.okBtn = Btn("okBtn", cancel.transform, -200, -100);
        cancelUI.cancelBtn = Btn("cancelBtn", cancel.transform, 200, -100);
        cancelUI.closeBtn = Btn("closeBtn", cancel.transform, 400, 400);

        GameObject wx = Node("WXLoadingUI", canvas, 0, 0, 1080, 1920, false);
        WXLoadingUI wxUI = wx.AddComponent<WXLoadingUI>();
        // readToggle is a Toggle. Program.Tap flips isOn for it instead of invoking onClick.
        wxUI.readToggle = Node<Toggle>("readToggle", wx.transform, -300, -500, 60, 60);
        // The bubble is created with the false flag and carries a single label.
        wxUI.redBubble = Node("redBubble", wx.transform, -250, -420, 300, 80, false);
        Label("icon", wxUI.redBubble.transform, "请先阅读并同意协议");
        wxUI.wxBtn = Btn("wxBtn", wx.transform, 0, -300);
        wxUI.userAgreementBtn = Btn("userAgreementBtn", wx.transform, 0, -500);
        wxUI.privacyPolicyBtn = Btn("privacyPolicyBtn", wx.transform, 250, -500);
        // This close button is wired here through captured ctrl. WXLoadingUI does not receive it
        // as a field.
        Btn("closeBtn", wx.transform, 460, 860, () => ctrl.CloseWXLoadingUI());

        GameObject signOut = Node("SignOutUI", canvas, 0, 0, 1080, 1920, false);
        SignOutUI signOutUI = signOut.AddComponent<SignOutUI>();
        Label("title", signOut.transform, "确定退出登录吗？", 0, 200);
        signOutUI.okBtn = Btn("okBtn", signOut.transform, -200, -100);
        signOutUI.cancelBtn = Btn("cancelBtn", signOut.transform, 200, -100);
        signOutUI.closeBtn = Btn("closeBtn", signOut.transform, 400, 400);
    }

    /// <summary>
    /// Builds the reward-related panels: receive confirmation, a seven-day sign-in, two prompt
    /// panels and the pool-gold panel. Each is created with the false flag.
    /// </summary>
    private static void BuildRewardUIs(Transform canvas)
    {
        GameObject receive = Node("ReceiveCompleteUI", canvas, 0, 0, 1080, 1920, false);
        ReceiveCompleteUI ui = receive.AddComponent<ReceiveCompleteUI>();
        ui.normalGroup = Node("normalGroup", receive.transform);
        ui.imgReceiveIcon = Img("imgReceiveIcon", ui.normalGroup.transform, 0, 100, 120, 120);
        ui.textReceiveNum = Label("textReceiveNum", ui.normalGroup.transform, "", 0, -50);
        // upTaskGroup gets only a position (0, -200). timeText, rateText and beforeNumText are
        // placed relative to it.
        ui.upTaskGroup = Node("upTaskGroup", receive.transform, 0, -200);
        ui.timeText = Label("timeText", ui.upTaskGroup.transform, "", 0, -100);
        ui.rateText = Label("rateText", ui.upTaskGroup.transform, "", 0, 0);
        ui.beforeNumText = Label("beforeNumText", ui.upTaskGroup.transform, "", 0, 60);
        ui.okBtn = Btn("okBtn", receive.transform, 0, -400);
        // The receive icon has three sprite choices, one more than the other sprite arrays in this
        // scene.
        ui.imgReceiveIconSA = Sprites(3);

        GameObject sign = Node("DailySignInUI", canvas, 0, 0, 1080, 1920, false);
        DailySignInUI signUI = sign.AddComponent<DailySignInUI>();
        signUI.infoText = Label("infoText", sign.transform, "", 0, -500);
        signUI.signInBtn = Btn("signInBtn", sign.transform, 0, -650);
        signUI.closeBtn = Btn("closeBtn", sign.transform, 460, 800);
        signUI.signInItemGroup = Node("signInItemGroup", sign.transform, 0, 100, 900, 1000);
        // Each day's row sits at y = 450 - day × 120. Day 1 is at 330, day 7 is at -390, and rows
        // are 120 apart with 110-high rows.
        for (int day = 1; day <= 7; day++)
        {
            GameObject itemObj = Node("SignInItem" + day, signUI.signInItemGroup.transform, 0, 450 - day * 120, 860, 110);
            SignInItem item = itemObj.AddComponent<SignInItem>();
            item.bgImage = Img("bgImage", itemObj.transform, 0, 0, 860, 110);
            item.dateText = Label("dateText", itemObj.transform, "", -300, 0);
            item.goldText = Label("goldText", itemObj.transform, "", 0, 0);
            item.payTicketText = Label("payTicketText", itemObj.transform, "", 200, 0);
            item.signInImage = Img("signInImage", itemObj.transform, 350, 0, 60, 60);
            item.todayImage = Img("todayImage", itemObj.transform, 400, 0, 60, 60);
            // Every row gets its own two-entry array for its background.
            item.bgImageSA = Sprites(2);
        }

        GameObject prompt = Node("PromptUI", canvas, 0, 0, 1080, 1920, false);
        PromptUI promptUI = prompt.AddComponent<PromptUI>();
        promptUI.numText = Label("numText", prompt.transform, "", 0, 100);
        promptUI.closeBtn = Btn("closeBtn", prompt.transform, 400, 400);
        promptUI.rewardBtn = Btn("rewardBtn", prompt.transform, 0, -200);

        GameObject simplePrompt = Node("SimplePromptUI", canvas, 0, 0, 1080, 1920, false);
        SimplePromptUI simplePromptUI = simplePrompt.AddComponent<SimplePromptUI>();
        simplePromptUI.numText = Label("numText", simplePrompt.transform, "", 0, 100);
        simplePromptUI.priceText = Label("priceText", simplePrompt.transform, "", 0, 0);
        simplePromptUI.rewardBtn = Btn("rewardBtn", simplePrompt.transform, 0, -200);
        // This handler looks up GameCtrl.GetInstance() when clicked rather than capturing ctrl.
        // The simple prompt UI's close path therefore depends on that instance existing then.
        Btn("closeBtn", simplePrompt.transform, 400, 400, () => GameCtrl.GetInstance().CloseSimplePromptUI());

        GameObject poolGold = Node("PoolGoldUI", canvas, 0, 0, 1080, 1920, false);
        PoolGoldUI poolUI = poolGold.AddComponent<PoolGoldUI>();
        poolUI.poolGoldTitleImage = Img("poolGoldTitleImage", poolGold.transform, 0, 300, 400, 80);
        poolUI.poolGoldText = Label("poolGoldText", poolGold.transform, "", 0, 150);
        poolUI.closeBtn = Btn("closeBtn", poolGold.transform, 400, 400);
        poolUI.rewardBtn = Btn("rewardBtn", poolGold.transform, 0, -200);
        // btnBgImage is the Image already on the reward button, found with GetComponent, which
        // returns null if Btn added none.
        poolUI.btnBgImage = poolUI.rewardBtn.GetComponent<Image>();
        poolUI.btnADImage = Img("btnADImage", poolUI.rewardBtn.transform, -60, 0, 40, 40);
        poolUI.btnInfoText = Label("btnInfoText", poolGold.transform, "", 0, -300);
        // Five separate Blank() results fill the panel's sprite fields.
        poolUI.rewardBtnS = Blank();
        poolUI.addLimitBtnS = Blank();
        poolUI.maxLimitBtnS = Blank();
        poolUI.todayPoolGoldTitleS = Blank();
        poolUI.yesterdayPoolGoldTitleS = Blank();
    }
}
