/*
 * Runs the main canvas's pop-up panels, reward fly-in animations, Spine effects and toasts, and is
 * reached through the static instance that Awake and Init set. Init must run before any Open or
 * Close method, because it looks up each panel by child name under GameMain's main canvas and
 * records most of them in someUIList, which CloseAllSomeUI and HasOpenSomeUI scan. Many Open
 * methods hand data to the panel's own component before activating it. Some then ask GameMain to
 * check for an interstitial ad, and some Close methods emit an EventBus refresh. A static
 * key-to-Handlers table holds one-shot success callbacks that InvokeKey fires and then removes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Newtonsoft.Json.Linq;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init from the "GameMenu" child of the main canvas; the public property below
    /// exposes it for reading and replacing.
    /// </summary>
    private GameObject gameMenuUI;
    public GameObject GameMenuUI
    {
        get { return gameMenuUI; }

        set { gameMenuUI = value; }
    }
    public GameObject withdrawUI;
    public GameObject onlineRedEnvelopeUI;
    public GameObject insterRedEnvelopeUI;
    private GameObject withdrawalsRecordUI;
    private GameObject promptUI;
    private GameObject simplePromptUI;
    private GameObject successUI;
    public GameObject SuccessUI
    {
        get { return successUI; }
        set { successUI = value; }
    }
    private GameObject poolGoldUI;
    public GameObject loadingUI;
    public GameObject errorUI;
    public GameObject settingUI;
    public GameObject userAgreementUI;
    public GameObject privacyPolicyUI;
    public GameObject accountCancellationUI;
    public GameObject wXLoadingUI;
    public GameObject simpleSuccessUI;
    public GameObject receiveCompleteUI;
    public GameObject signoutUI;
    public GameObject dailySignInUI;
    public HelpUI helpUI;
    public GameObject guideMask;
    public GameObject effectPool;
    public SkeletonAnimation mergeEffect;
    public SkeletonAnimation successEffect;
    public GameObject rewardPrf;
    public GameObject toastUIPrf;
    public GameObject diamondPrf;

    public Sprite homeBtnImgH;
    public Sprite taskBtnImgH;
    public Sprite myInfoBtnImgH;
    public Sprite homeBtnImgL;
    public Sprite taskBtnImgL;
    public Sprite myInfoBtnImgL;

    public Sprite rewardIconDiamond;
    public Sprite rewardIconGold;
    public Sprite rewardIconIpad;
    public Sprite rewardIconIphone;
    public Sprite rewardIconHelp;
    public Sprite rewardIconTelephoneCharge5;
    public Sprite rewardIconTelephoneCharge100;
    

    /// <summary>
    /// Paired with the MenuStatus values below; nothing in this class reads or writes it.
    /// </summary>
    int currentMenuStatus;

    enum MenuStatus
    {
        HOME,
        TASK,
        MYINFO,
    }


    /// <summary>
    /// Set in both Awake and Init, so GetInstance returns null until one of them has run on this
    /// component.
    /// </summary>
    private static GameCtrl instance = null;

    /// <summary>
    /// Static, so the table is shared by every GameCtrl and outlives any single instance; keys map
    /// to pending callbacks registered by AddStaticListener.
    /// </summary>
    public static Dictionary<String, Handlers> eventDictionary = new Dictionary<String, Handlers>();
    /// <summary>
    /// One pending request: its success and failure callbacks plus the optional JSON payload and
    /// the "type" value read from that payload.
    /// </summary>
    public class Handlers
    {
        private String key;
        public JObject data;
        public String type;
        public Action<String> successCallback;
        public Action<String> failCallback;

        /// <summary>
        /// A null successCallback turns the call into a no-op.
        /// </summary>
        public void Invoke(String data)
        {
            if (this.successCallback != null)
            {
                this.successCallback(data);
            }
        }
        /// <summary>
        /// Like Invoke but for the failure callback; InvokeKey never calls this, so a failure must
        /// be routed through the Handlers object directly.
        /// </summary>
        public void ErrorInvoke(String error)
        {
            if (this.failCallback != null)
            {
                this.failCallback(error);
            }
        }
        /// <summary>
        /// Looks up the key, runs its success callback with data, then removes the entry, so each
        /// registration fires at most once. A missing key does nothing. The entry is still present
        /// while the callback runs, and is removed only after it returns.
        /// </summary>
        public static void InvokeKey(String key, String data = null)
        {
            Handlers handlersTemp = new Handlers();
            if (GameCtrl.eventDictionary.TryGetValue(key, out handlersTemp))
            {
                handlersTemp.Invoke(data);
                GameCtrl.eventDictionary.Remove(key);
            }
        }

        /// <summary>
        /// Registers callbacks under tempKey. Dictionary.Add throws ArgumentException if tempKey is
        /// already registered, so the earlier entry must have been fired or removed first. The
        /// "type" field is copied out only when data is non-null and Constant.HasField reports it.
        /// </summary>
        public static void AddStaticListener(String tempKey, Action<String> successCb, Action<String> failCb, JObject data = null)
        {
            Debug.Log("-----------------  AddStaticListener  " + tempKey);
            Handlers handlersTemp = new Handlers();
            if (data != null)
            {
                handlersTemp.data = data;
                if (Constant.HasField(data, "type"))
                {
                    handlersTemp.type = (String)data["type"];
                }
            }
            handlersTemp.key = tempKey;
            handlersTemp.successCallback = successCb;
            handlersTemp.failCallback = failCb;
            GameCtrl.eventDictionary.Add(tempKey, handlersTemp);
        }
    }

    public static GameCtrl GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Runs before Init, so GetInstance works for other components' Start methods even before the
    /// panels are looked up.
    /// </summary>
    void Awake()
    {
        instance = this;
    }


    /// <summary>
    /// The single toast currently shown; OpenToastUI destroys it before creating the next, so at
    /// most one toast made by that method exists at a time.
    /// </summary>
    GameObject lastToastUI;

    /// <summary>
    /// Panels that CloseAllSomeUI hides and HasOpenSomeUI checks; the effect pool, help panel,
    /// guide mask and game menu are looked up in Init but not added here.
    /// </summary>
    List<GameObject> someUIList = new List<GameObject>();
    /// <summary>
    /// Each Find uses the exact child name or path under the main canvas; a missing child makes
    /// Find return null and the following .gameObject or GetComponent throws. Init appends to
    /// someUIList every time it runs.
    /// </summary>
    public void Init()
    {
        instance = this;

        this.gameMenuUI = GameMain.GetInstance().mainCanvas.transform.Find("GameMenu").gameObject;

        withdrawUI = GameMain.GetInstance().mainCanvas.transform.Find("WithdrawUI").gameObject;
        someUIList.Add(withdrawUI);
        onlineRedEnvelopeUI = GameMain.GetInstance().mainCanvas.transform.Find("OnlineRedEnvelopeUI").gameObject;
        someUIList.Add(onlineRedEnvelopeUI);
        insterRedEnvelopeUI = GameMain.GetInstance().mainCanvas.transform.Find("InsterRedEnvelopeUI").gameObject;
        someUIList.Add(insterRedEnvelopeUI);
        withdrawalsRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("WithdrawalsRecordUI").gameObject;
        someUIList.Add(withdrawalsRecordUI);
        successUI = GameMain.GetInstance().mainCanvas.transform.Find("SuccessUI").gameObject;
        someUIList.Add(successUI);
        simpleSuccessUI = GameMain.GetInstance().mainCanvas.transform.Find("SimpleSuccessUI").gameObject;
        someUIList.Add(simpleSuccessUI);
        loadingUI = GameMain.GetInstance().mainCanvas.transform.Find("LoadingUI").gameObject;
        someUIList.Add(loadingUI);
        settingUI = GameMain.GetInstance().mainCanvas.transform.Find("SettingUI").gameObject;
        someUIList.Add(settingUI);
        userAgreementUI = GameMain.GetInstance().mainCanvas.transform.Find("UserAgreementUI").gameObject;
        someUIList.Add(userAgreementUI);
        privacyPolicyUI = GameMain.GetInstance().mainCanvas.transform.Find("PrivacyPolicyUI").gameObject;
        someUIList.Add(privacyPolicyUI);
        accountCancellationUI = GameMain.GetInstance().mainCanvas.transform.Find("AccountCancellationUI").gameObject;
        someUIList.Add(accountCancellationUI);
        wXLoadingUI = GameMain.GetInstance().mainCanvas.transform.Find("WXLoadingUI").gameObject;
        someUIList.Add(wXLoadingUI);
        simpleSuccessUI = GameMain.GetInstance().mainCanvas.transform.Find("SimpleSuccessUI").gameObject;
        someUIList.Add(simpleSuccessUI);
        receiveCompleteUI = GameMain.GetInstance().mainCanvas.transform.Find("ReceiveCompleteUI").gameObject;
        someUIList.Add(receiveCompleteUI);
        signoutUI = GameMain.GetInstance().mainCanvas.transform.Find("SignOutUI").gameObject;
        someUIList.Add(signoutUI);
        dailySignInUI = GameMain.GetInstance().mainCanvas.transform.Find("DailySignInUI").gameObject;
        someUIList.Add(dailySignInUI);
        promptUI = GameMain.GetInstance().mainCanvas.transform.Find("PromptUI").gameObject;
        someUIList.Add(promptUI);
        simplePromptUI = GameMain.GetInstance().mainCanvas.transform.Find("SimplePromptUI").gameObject;
        someUIList.Add(simplePromptUI);
        poolGoldUI = GameMain.GetInstance().mainCanvas.transform.Find("PoolGoldUI").gameObject;
        someUIList.Add(poolGoldUI);
        errorUI = GameMain.GetInstance().mainCanvas.transform.Find("ErrorUI").gameObject;
        someUIList.Add(errorUI);
        effectPool = GameMain.GetInstance().mainCanvas.transform.Find("EffectsManager/EffectsPool").gameObject;
        helpUI = GameMain.GetInstance().mainCanvas.transform.Find("HelpUI").GetComponent<HelpUI>();
        guideMask = GameMain.GetInstance().mainCanvas.transform.Find("GuideMask").gameObject;
    }

    /// <summary>
    /// Moves openUI up to clickUI's sibling index only when clickUI sits later, so openUI renders
    /// on top of the clicked element. Example: openUI at 2, clickUI at 5; removing openUI shifts
    /// clickUI to 4, and reinserting at 5 leaves openUI just after it. A null clickUI or one that
    /// is already earlier leaves the order unchanged.
    /// </summary>
    void UISibling(GameObject openUI, Transform clickUI)
    {
        if (clickUI != null && clickUI.GetSiblingIndex() > openUI.transform.GetSiblingIndex())
        {
            openUI.transform.SetSiblingIndex(clickUI.GetSiblingIndex());
        }
    }


    /// <summary>
    /// Checks activeSelf, not activeInHierarchy, so a panel that is self-active under an inactive
    /// parent still gets switched off.
    /// </summary>
    public void CloseAllSomeUI()
    {
        foreach (GameObject go in someUIList)
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// True as soon as any listed panel is self-active; false for an empty list, which is the case
    /// before Init.
    /// </summary>
    public bool HasOpenSomeUI()
    {
        foreach (GameObject go in someUIList)
        {
            if (go.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns false without sound or vibration when the list is empty. Otherwise, for each
    /// position it plays the merge sound, vibrates for 150, and spawns one Spine effect instance.
    /// Each instance is destroyed once its non-looping "stand" animation's duration has elapsed.
    /// </summary>
    public bool PlayMergeEffect(List<Vector3> vList)
    {
        if (vList.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < vList.Count; i++)
        {
            AudioCtrl.GetInstance().PlayMergeAudio();
            NativeUtils.SetVibrator(150);

            SkeletonAnimation mergeEffect1 = Instantiate(mergeEffect, GameMain.GetInstance().mainCanvas.transform);
            // Placed on the "UI" layer so the effect is drawn with the canvas content it was
            // parented to.
            mergeEffect1.gameObject.layer = LayerMask.NameToLayer("UI");
            mergeEffect1.transform.position = vList[i];
            var track = mergeEffect1.state.SetAnimation(0, "stand", false);
            Destroy(mergeEffect1.gameObject, track.Animation.Duration);
        }

        return true;
    }

    /// <summary>
    /// Single-position form of the list overload, with the same sound, vibration and
    /// self-destroying effect.
    /// </summary>
    public void PlayMergeEffect(Vector3 v)
    {
        AudioCtrl.GetInstance().PlayMergeAudio();
        NativeUtils.SetVibrator(150);

        SkeletonAnimation mergeEffect1 = Instantiate(mergeEffect, GameMain.GetInstance().mainCanvas.transform);
        mergeEffect1.gameObject.layer = LayerMask.NameToLayer("UI");
        mergeEffect1.transform.position = v;
        var track = mergeEffect1.state.SetAnimation(0, "stand", false);
        Destroy(mergeEffect1.gameObject, track.Animation.Duration);
    }

    /// <summary>
    /// Schedules five success effects. Effect i waits i * 0.2 times a random factor in 0.5 to 1
    /// seconds, so the last one starts between 0.4 and 0.8 seconds. Each lands at a random local
    /// offset of up to 300 on both axes from the canvas centre, with a random scale of 0.2 to 1.2
    /// times the prefab's.
    /// </summary>
    public void PlaySuccessEffect()
    {
        AudioCtrl.GetInstance().PlayWinAudio();

        int dis = 300;
        for (int i = 0; i < 5; i++)
        {
            LeanTween.delayedCall(i * 0.2f * UnityEngine.Random.Range(0.5f, 1f), () =>
            {
                SkeletonAnimation successEffect1 = Instantiate(successEffect, GameMain.GetInstance().mainCanvas.transform);
                successEffect1.gameObject.layer = LayerMask.NameToLayer("UI");
                successEffect1.transform.localPosition = Vector3.zero + UnityEngine.Random.Range(-1f, 1f) * Vector3.up * dis + UnityEngine.Random.Range(-1f, 1f) * Vector3.left * dis;
                successEffect1.transform.localScale = UnityEngine.Random.Range(0.2f, 1.2f) * successEffect1.transform.localScale;
                var track = successEffect1.state.SetAnimation(0, "stand", false);
                Destroy(successEffect1.gameObject, track.Animation.Duration);
            });
        }
    }


    /// <summary>
    /// Unlisted reward types fall back to the diamond icon, which is also the initial value.
    /// </summary>
    public Sprite GetRewardSprite(Constant.RewardType rt)
    {
        Sprite tempSp = rewardIconDiamond;
        switch (rt)
        {
            case Constant.RewardType.diamond:
                tempSp = rewardIconDiamond;
                break;
            case Constant.RewardType.gold:
                tempSp = rewardIconGold;
                break;
            case Constant.RewardType.ipad:
                tempSp = rewardIconIpad;
                break;
            case Constant.RewardType.iphone:
                tempSp = rewardIconIphone;
                break;
            case Constant.RewardType.help:
                tempSp = rewardIconHelp;
                break;
            case Constant.RewardType.telephone_charge5:
                tempSp = rewardIconTelephoneCharge5;
                break;
            case Constant.RewardType.telephone_charge100:
                tempSp = rewardIconTelephoneCharge100;
                break;
        }
        return tempSp;
    }

    /// <summary>
    /// Flies copies of rewardPrf from pV to targetPV, and the copy count comes from n. Below 10 the
    /// count equals n. From 10 to 100 it is 5. Above 100 it is n / 100, capped at 10. Examples: n=7
    /// gives 7, n=100 gives 5, n=350 gives 3, n=2500 gives 10. When n is 0 or negative, no copy is
    /// created and onComplete is never called.
    /// </summary>
    public void PlayTurntableRewardAnimation(Constant.RewardType rt, Vector3 pV, Vector3 targetPV,int n, Action onComplete)
    {
        int diamondCount;
        AudioCtrl.GetInstance().PlayRewardAudio();
        if (n < 10)
        {
            diamondCount = n;
        }
        else if (n > 100)
        {
            diamondCount = n / 100;
            if (diamondCount > 10)
            {
                diamondCount = 10;
            }
        }
        else
        {
            diamondCount = 5;
        }
        // The sprite is set on rewardPrf itself before cloning, so every copy inherits it, and the
        // prefab keeps that sprite for later calls.
        rewardPrf.GetComponent<Image>().sprite = GetRewardSprite(rt);
        rewardPrf.GetComponent<Image>().SetNativeSize();
        for (int i = 0; i < diamondCount; i++)
        {
            GameObject diamond = Instantiate(rewardPrf, GameMain.GetInstance().mainCanvas.transform);
            // Scatters each copy up to 0.5 world units on x and y around the start point, so
            // copies don't stack.
            diamond.transform.position = pV + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0);
            LeanTween.delayedCall(UnityEngine.Random.Range(0.1f, 0.5f), () =>
            {
                diamond.LeanMove(targetPV, 1).setEaseInBack().setOnComplete(() =>
                {

                    DestroyImmediate(diamond);
                    // diamondCount is captured by every completion lambda, so it counts down once
                    // per arrival, and onComplete fires only when the last copy lands.
                    diamondCount--;
                    if (diamondCount <= 0)
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    }
                });
            });
        }
    }

    /// <summary>
    /// Only gold gets its own target, the "goldImage" under numInfo; diamond and every other type
    /// fly to "diamondImage".
    /// </summary>
    public Vector3 GetRewardTargetP(Constant.RewardType rt)
    {
        Vector3 pV = GameMain.GetInstance().numInfo.transform.Find("diamondImage").position;
        switch (rt)
        {
            case Constant.RewardType.diamond:
                pV = GameMain.GetInstance().numInfo.transform.Find("diamondImage").position;
                break;
            case Constant.RewardType.gold:
                pV = GameMain.GetInstance().numInfo.transform.Find("goldImage").position;
                break;
        }
        return pV;
    }

    /// <summary>
    /// Fixed-count form of the turntable animation: always five copies, flown to the counter icon
    /// that GetRewardTargetP picks for rt. The shared diamondCount makes onComplete run once, after
    /// all five have arrived and been destroyed.
    /// </summary>
    public void PlayRewardAnimation(Constant.RewardType rt, Vector3 pV, Action onComplete)
    {
        AudioCtrl.GetInstance().PlayRewardAudio();
        int diamondCount = 5;
        rewardPrf.GetComponent<Image>().sprite = GetRewardSprite(rt);
        rewardPrf.GetComponent<Image>().SetNativeSize();
        Vector3 target = GetRewardTargetP(rt);
        for (int i = 0; i < 5; i++)
        {
            GameObject diamond = Instantiate(rewardPrf, GameMain.GetInstance().mainCanvas.transform);
            diamond.transform.position = pV + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0);
            LeanTween.delayedCall(UnityEngine.Random.Range(0.1f, 0.5f), () =>
            {
                diamond.LeanMove(target, 1).setEaseInBack().setOnComplete(() =>
                {

                    DestroyImmediate(diamond);
                    diamondCount--;
                    if (diamondCount <= 0)
                    {
                        if (onComplete != null)
                        {
                            onComplete();
                        }
                    }
                });
            });
        }
    }

    /// <summary>
    /// DestroyImmediate removes the previous toast in the same frame, so its components are gone
    /// before the new one initializes. The returned object can be passed to CloseToastUI. The
    /// default time is 3.
    /// </summary>
    public GameObject OpenToastUI(string msg, string title = "", float time = 3)
    {
        if (lastToastUI != null)
        {
            DestroyImmediate(lastToastUI);
        }
        lastToastUI = Instantiate(toastUIPrf, GameMain.GetInstance().mainCanvas.transform);
        lastToastUI.GetComponent<ToastUI>().Init(msg, title, time);
        return lastToastUI;
    }

    public void CloseToastUI(GameObject obj)
    {
        Destroy(obj);
    }


    /// <summary>
    /// uiDataList must hold at least one element, since the last and first are indexed without a
    /// check. The loop attaches, through MergeLastAction, a callback to each element but the last
    /// that opens element x+1. x copies i so every lambda keeps its own index. The last element
    /// gets onListComplete, and then the first is shown.
    /// </summary>
    public void OpenReceiveCompleteUIList(List<ReceiveCompleteUI.UIParams> uiDataList, Action onListComplete)
    {
        Debug.Log("----------------OpenReceiveCompleteUIList Count " + uiDataList.Count);
        for (var i =0; i< uiDataList.Count; i++)
        {
            ReceiveCompleteUI.UIParams tempData = uiDataList[i];

            int x = i;
            if(x + 1 < uiDataList.Count)
            {
                tempData = MergeLastAction(tempData, ()=> {

                    OpenReceiveCompleteUI(uiDataList[x+1]);
                });
            }
        }
        uiDataList[uiDataList.Count - 1] = MergeLastAction(uiDataList[uiDataList.Count - 1], onListComplete);
        OpenReceiveCompleteUI(uiDataList[0]);
    }

    /// <summary>
    /// Chooses where the extra action goes: gold rewards chain onto onFlyRewardComplete and all
    /// other reward types onto onCloseComplete. It returns the updated params.
    /// </summary>
    public ReceiveCompleteUI.UIParams MergeLastAction(ReceiveCompleteUI.UIParams tempData, Action onListComplete)
    {
        if(tempData.rewardType == ReceiveCompleteUI.RewardType.gold)
        {
            tempData.onFlyRewardComplete = MergeAction(tempData.onFlyRewardComplete, onListComplete);
        }else
        {
            tempData.onCloseComplete = MergeAction(tempData.onCloseComplete, onListComplete);
        }
        return tempData;
    }

    /// <summary>
    /// Builds a closure that runs aAction then bAction in that order. Neither is null-checked, so
    /// both must be non-null by the time the closure runs.
    /// </summary>
    public Action MergeAction(Action aAction, Action bAction)
    {
        Debug.Log("----------------MergeAction");
        return () => {
           
            aAction();
            bAction();
        };
    }

    /// <summary>
    /// Activates the panel before Init, so the component is running when it receives uiParams.
    /// </summary>
    public void OpenReceiveCompleteUI(ReceiveCompleteUI.UIParams uiParams)
    {
        Debug.Log("------------------------OpenReceiveCompleteUI jo " + uiParams.ToString());
        receiveCompleteUI.gameObject.SetActive(true);
        receiveCompleteUI.GetComponent<ReceiveCompleteUI>().Init(uiParams);
    }
    public void CloseReceiveCompleteUI()
    {
        receiveCompleteUI.gameObject.SetActive(false);
    }
    /// <summary>
    /// Activates the panel, then passes the current audio and vibration flags from GameMain and the
    /// version string from NativeUtils.
    /// </summary>
    public void OpenSettingUI()
    {
        settingUI.gameObject.SetActive(true);
        settingUI.gameObject.GetComponent<SettingUI>().Init(new SettingUI.UIParams()
        {
            isAudio = GameMain.GetInstance().IsAudio,
            isVibrator = GameMain.GetInstance().IsVibrator,
            version = NativeUtils.GetVersionInfo(),
            email = "support@mail.example"
        });
    }
    public void CloseSettingUI()
    {
        settingUI.gameObject.SetActive(false);
    }
    public void OpenUserAgreementUI()
    {
        userAgreementUI.gameObject.SetActive(true);
    }
    public void CloseUserAgreementUI()
    {
        userAgreementUI.gameObject.SetActive(false);
    }
    public void OpenSignoutUI()
    {
        signoutUI.gameObject.SetActive(true);
    }
    public void CloseSignoutUI()
    {
        signoutUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads uiData, which may be null by default, into the panel before activating it, then runs
    /// GameMain's interstitial check for this position.
    /// </summary>
    public void OpenDailySignInUI(DailySigninInfoS2C uiData = null)
    {
        dailySignInUI.GetComponent<DailySignInUI>().LoadUIData(uiData);
        dailySignInUI.gameObject.SetActive(true);
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.dailySignInUI_open, null);
    }
    public void CloseDailySignInUI()
    {
        dailySignInUI.gameObject.SetActive(false);
    }
    public void OpenPrivacyPolicyUI()
    {
        privacyPolicyUI.gameObject.SetActive(true);
    }
    public void ClosePrivacyPolicyUI()
    {
        privacyPolicyUI.gameObject.SetActive(false);
    }

    public void OpenAccountCancellationUI()
    {
        accountCancellationUI.gameObject.SetActive(true);
    }
    public void CloseAccountCancellationUI()
    {
        accountCancellationUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raises the panel above clickUI when given, so it covers the clicked element.
    /// </summary>
    public void OpenWXLoadingUI(Transform clickUI = null)
    {
        UISibling(wXLoadingUI, clickUI);
        wXLoadingUI.gameObject.SetActive(true);
    }
    public void CloseWXLoadingUI()
    {
        wXLoadingUI.gameObject.SetActive(false);
    }
    public void OpenPromptUI()
    {
        promptUI.SetActive(true);
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.prompt_open, null);
    }
    public void ClosePromptUI()
    {
        promptUI.SetActive(false);
    }
    /// <summary>
    /// Unlike OpenPromptUI, shows the panel without running an interstitial check.
    /// </summary>
    public void OpenSimplePromptUI()
    {
        simplePromptUI.SetActive(true);
    }
    public void CloseSimplePromptUI()
    {
        simplePromptUI.SetActive(false);
    }
    public void OpenErrorUI()
    {
        errorUI.SetActive(true);
    }
    public void CloseErrorUI()
    {
        errorUI.SetActive(false);
    }
    public void OpenLoadingUI()
    {
        loadingUI.SetActive(true);
    }
    public void CloseLoadingUI()
    {
        loadingUI.SetActive(false);
    }
    /// <summary>
    /// Writes p into the first Slider found in the loading panel's hierarchy; the value is clamped
    /// to that slider's own range.
    /// </summary>
    public void SetLoadingProgress(float p)
    {
        loadingUI.transform.GetComponentInChildren<Slider>().value = p;
    }

    public void OpenWithdrawUI(Transform clickUI = null)
    {
        UISibling(withdrawUI, clickUI);
        withdrawUI.gameObject.SetActive(true);
    }
    public void CloseWithdrawUI()
    {
        withdrawUI.gameObject.SetActive(false);
    }

    public void OpenWithdrawalsRecordUI(Transform clickUI = null)
    {
        UISibling(withdrawalsRecordUI, clickUI);
        withdrawalsRecordUI.gameObject.SetActive(true);
    }
    public void CloseWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Passes the button to the panel before showing it, then runs the interstitial check for this
    /// position.
    /// </summary>
    public void OpenOnlineRedEnvelopeUI(OnlineREBtn oreb)
    {
        onlineRedEnvelopeUI.GetComponent<OnlineRedEnvelopeUI>().Init(oreb);
        onlineRedEnvelopeUI.gameObject.SetActive(true);
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.online_RE_open, null);
    }
    /// <summary>
    /// After hiding, emits REFRESH_POOLGOLD_BTN_DATA so listeners update the pool-gold button.
    /// </summary>
    public void CloseOnlineRedEnvelopeUI()
    {
        onlineRedEnvelopeUI.gameObject.SetActive(false);
        EventBus.GetInstance().Emit(GameMainEvents.REFRESH_POOLGOLD_BTN_DATA, null);
    }


    /// <summary>
    /// Same order as the online version: Init with the button, activate, then the interstitial
    /// check.
    /// </summary>
    public void OpenInsterRedEnvelopeUI(InsterREBtn oreb)
    {
        insterRedEnvelopeUI.GetComponent<InsterRedEnvelopeUI>().Init(oreb);
        insterRedEnvelopeUI.gameObject.SetActive(true);
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.inster_RE_open, null);
    }
    public void CloseInsterRedEnvelopeUI()
    {
        insterRedEnvelopeUI.gameObject.SetActive(false);
    }


    

    /// <summary>
    /// Re-initializes with uiData even when the panel is already open. The activeSelf guard skips a
    /// redundant SetActive, and the interstitial check runs on every call.
    /// </summary>
    public void OpenSuccessUI(GameWinS2C uiData)
    {
        successUI.GetComponent<SuccessUI>().Init(uiData);
        if (!successUI.activeSelf)
        {
            successUI.SetActive(true);
        }
        GameMain.GetInstance().CheckShowInsterAd(GameConfS2C.InsterAdPosType.success_RE_open, null);
    }
    /// <summary>
    /// The refresh event is emitted even when the panel was already hidden.
    /// </summary>
    public void CloseSuccessUI()
    {
        if (successUI.activeSelf)
        {
            successUI.SetActive(false);
        }
        EventBus.GetInstance().Emit(GameMainEvents.REFRESH_POOLGOLD_BTN_DATA, null);
    }
    /// <summary>
    /// Passes null as Init's second argument and runs no interstitial check.
    /// </summary>
    public void OpenSimpleSuccessUI(GameWinS2C uiData)
    {
        simpleSuccessUI.GetComponent<SimpleSuccessUI>().Init(uiData, null);
        simpleSuccessUI.gameObject.SetActive(true);
    }
    public void CloseSimpleSuccessUI()
    {
        simpleSuccessUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing while GameMain.isApprove is true. Otherwise the panel becomes active only
    /// inside the LoadUIData callback, so it stays hidden if that callback never runs.
    /// </summary>
    public void OpenPoolGoldUI()
    {
        if (GameMain.GetInstance().isApprove) return;
        poolGoldUI.GetComponent<PoolGoldUI>().LoadUIData((PoolGoldInfoS2C res) =>
        {
            poolGoldUI.gameObject.SetActive(true);
        });
    }
    public void ClosePoolGoldUI()
    {
        poolGoldUI.gameObject.SetActive(false);
    }
}
