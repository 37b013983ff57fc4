/*
 * Static bridge from the game to the Android UnityBridge Java class. Each method either makes a
 * direct CallStatic or goes through NativeAsyncApi.ExecAndroidAction. Direct calls are used for
 * one-way commands and synchronous queries. ExecAndroidAction is used when the result comes back
 * later through callbacks. The ad methods turn that delayed reply into a watched or not-watched
 * decision before calling the game's callbacks. Methods that open native task pages first register
 * a handler for H5_CALLBACK_REFRESHALLUI that reloads game data. A few calls depend on GameMain
 * flags: isApprove and IsVibrator.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;

/**
 * NativeUtils
 */
public class NativeUtils
{
    const string TAG = "【NativeUtils】";

    #region unity call android, 游戏向原生发起请求

    /* 展示激励广告 */
    public static void ShowRewardAd(RewardAdData data, Action<RewardAdCbData> cbComplete = null, Action<string> cbFail = null)
    {
        // Sends the showReward action with data. Native errors go straight to cbFail. A reply is
        // checked below, so an ad that was not finished also ends in cbFail.
        NativeAsyncApi.Instance.ExecAndroidAction<RewardAdData, JObject>(
            actionName: "showReward",
            data: data,
            cbSuccess: (res) =>
            {
                // A null reply counts as an unfinished ad. In that case cbFail gets a local
                // message instead of native error text.
                if (res == null)
                {
                    cbFail?.Invoke("视频广告未看完");
                    return;
                }
                // JsonUtility fills only the fields that RewardAdCbData declares. If is_complete
                // is absent from the reply, it stays false and the ad is treated as not watched.
                RewardAdCbData json = JsonUtility.FromJson<RewardAdCbData>(res.ToString());
                if (json.is_complete)
                {
                    Debug.Log("------------------------视频广告已看完 ");
                    // cbComplete receives the parsed RewardAdCbData, not the raw reply.
                    // SentManager.AddEcpmsData can later copy its ecpm and platform fields into a
                    // request object.
                    cbComplete?.Invoke(json);
                }
                else
                {
                    Debug.Log("视频广告未看完");
                    // Unlike ShowFullVideoAd, an unfinished reward ad also shows a toast through
                    // GameCtrl before cbFail runs. The value 3 is passed as the toast's third
                    // argument.
                    GameCtrl.GetInstance().OpenToastUI("视频未看完", "", 3);
                    cbFail?.Invoke("视频未看完");
                }
            },
            cbFail: cbFail
        );
    }
    /// <summary>
    /// Same flow as ShowRewardAd, but on the showFullVideoAd action. Here cbComplete gets the raw
    /// JObject reply instead of the parsed data, and no toast is shown on failure.
    /// </summary>
    public static void ShowFullVideoAd(RewardAdData data, Action<JObject> cbComplete = null, Action<string> cbFail = null)
    {
        NativeAsyncApi.Instance.ExecAndroidAction<RewardAdData, JObject>(
            actionName: "showFullVideoAd",
            data: data,
            cbSuccess: (res) =>
            {
                if (res == null)
                {
                    cbFail?.Invoke("全屏视频广告未看完");
                    return;
                }
                // The reply is parsed only to read is_complete. The parsed object is then
                // discarded.
                RewardAdCbData json = JsonUtility.FromJson<RewardAdCbData>(res.ToString());
                if (json.is_complete)
                {
                    Debug.Log("-------------------全屏视频广告已看完(不是激励视频) ");
                    cbComplete?.Invoke(res);
                }
                else
                {
                    Debug.Log("全屏视频广告未看完");
                    cbFail?.Invoke("全屏视频广告未看完");
                }
            },
            cbFail: cbFail
        );
    }
    /// <summary>
    /// 插屏广告
    /// </summary>
    /// <param name="cbComplete"></param>
    /// <param name="cbFail"></param>
    public static void ShowInsterAd(string pos = "", Action<JObject> cbComplete = null, Action<string> cbFail = null)
    {
        // Only pos is set; every other RewardAdData field keeps its default. pos itself defaults
        // to an empty string.
        RewardAdData data = new RewardAdData
        {
            pos = pos,
        };
        NativeAsyncApi.Instance.ExecAndroidAction<RewardAdData, JObject>(
            actionName: "showInster",
            data: data,
            cbSuccess: (res) =>
            {
                // Any reply, including null, is passed on to cbComplete with no completion check.
                cbComplete?.Invoke(res);
            },
            cbFail: cbFail
        );
    }

    /*展示(点击赚金币)任务(新) */
    public static void ShowClickEcpmTask()
    {
        // The refresh handler is registered before the native page opens, so it is already in
        // place when the page emits H5_CALLBACK_REFRESHALLUI. The same block is repeated in the
        // other task-page methods below.
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        // The using declaration disposes the AndroidJavaClass when the method returns, which
        // releases its Java reference. A new instance is created on every call.
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showClickEcpmTask");
    }
    /* 展示(弹窗任务)新弹窗*/
    public static void ShowPopEcpmTask()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showPopEcpmTask");
    }

    public static void IsShowClickEcpmButton(Action<IsShowClickEcpmButtonCBData> handler)
    {
        // Uses the overload with no payload and no cbFail. handler receives the reply typed as
        // IsShowClickEcpmButtonCBData.
        NativeAsyncApi.Instance.ExecAndroidAction(
            actionName: "isShowClickEcpmButton",
            cbSuccess: handler
        );
    }

    public static void ShowShanhuAd()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showShanhuAd");
    }
    public static void HideShanhuAd()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("hideShanhuAd");
    }

    /// <summary>
    /// 是否老用户
    /// </summary>
    /// <returns></returns>
    public static bool IsShanhuTaskValid()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // The Java side returns an int, which Constant.IntToBool turns into a bool.
        return Constant.IntToBool(unity.CallStatic<int>("isShanhuTaskValid"));
    }

    // 展示任务列表
    public static void ShowShanhuTask()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showShanhuTask");
    }

    // 悬赏中心
    public static void ShowMgxq()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showRewardTaskList");
    }

    //超级打
    public static void ShowCBD()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showCbdTaskList");
    }

    // 玩赚(寰宇推荐)
    public static void ShowXianWan()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showXianWan");
    }

    // 闲玩赚
    public static void ShowDoudou()
    {
        EventBus.GetInstance().AddOnlyListener(EventDef.H5_CALLBACK_REFRESHALLUI, (obj) =>
        {
            GameMain.GetInstance().LoadAndRefreshGameInfoData();
        });
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showDD");
    }

    /// <summary>
    /// This is an instance method, unlike the rest of the class, so calling it needs a NativeUtils
    /// object.
    /// </summary>
    public void ShowToastMsg(string data)
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showToastMsg", data);
    }

    /* 获取当前用户设备唯一识别ID */
    public static string GetUID()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<string>("getUID");
    }

    /* 获取游戏配置信息(原有getConfig方法) */
    public static JObject GetConfig()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        var config = unity.CallStatic<string>("getConfig");
        // A null string from Java yields null. Otherwise JObject.Parse throws on any text that is
        // not a JSON object, including an empty string.
        return config != null ? JObject.Parse(config) : null;
    }

    /* 获取用户信息 */
    public static JObject GetUserInfo()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        var userInfo = unity.CallStatic<string>("getUserInfo");
        // Same null handling and parsing rule as GetConfig.
        return userInfo != null ? JObject.Parse(userInfo) : null;
    }

    /* 获取Token */
    public static string GetUserToken()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<string>("getUserToken");
    }

    /* 广告权限 */
    public static bool IsAdPermission()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // Synchronous query: the Java boolean is returned directly and nothing is cached, so each
        // call crosses into Java again.
        return unity.CallStatic<bool>("isAdPermission");
    }

    /// <summary>
    /// qq科技审核专用权限
    /// </summary>
    /// <returns></returns>
    public static bool IsActiveAppAdPermission()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<bool>("isActiveAppAdPermission");
    }
    /// <summary>
    /// 通过广告拉起应用
    /// </summary>
    public static void RequestActivePermission(string pos)
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("requestActivePersmission", pos);
    }

    /// <summary>
    /// 查询账号是否授权
    /// </summary>
    /// <returns></returns>
    public static bool IsLogin()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<bool>("isLogin");
    }

    /* 上报解锁最新关卡 */
    public static void SetMaxLevel(int level)
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("setMaxLevel", level);
    }

    /*上报用户协议*/
    public static void ShowXieYi()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showXieYi");
    }

    /*用户隐私*/
    public static void ShowYinSi()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showYinSi");
    }

    //获取更新版本信息
    public static string GetVersionInfo()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<string>("getVersionInfo");
    }

    //退出游戏
    public static void AppExit()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("appExit");
    }

    public static void RemoveAccount(Action<JObject> cbSuccess = null, Action<string> cbFail = null)
    {
        // Callbacks are passed through unchanged. With no data argument, the ExecAndroidAction
        // overload without a payload is used.
        NativeAsyncApi.Instance.ExecAndroidAction(
            actionName: "removeAccount",
            cbSuccess: cbSuccess,
            cbFail: cbFail
        );
    }

    public static void LogOut(Action<JObject> cbSuccess = null, Action<string> cbFail = null)
    {
        // Same pattern as RemoveAccount, on the logOut action.
        NativeAsyncApi.Instance.ExecAndroidAction(
            actionName: "logOut",
            cbSuccess: cbSuccess,
            cbFail: cbFail
        );
    }

    //插屏广告是否准备好
    public static bool IsInstlAdReady()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // The Java method name is used exactly as written, with its capital I, because CallStatic
        // looks methods up by name.
        return unity.CallStatic<bool>("IsInstlAdReady");
    }
    //信息流广告是否准备好
    public static bool IsFlowAdReady()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        return unity.CallStatic<bool>("isFlowAdReady");
    }


    // 展示广告
    public static void ShowFlowAd(string data = "")
    {
        // Nothing is shown while GameMain's isApprove flag is true. HideFlowAd and the banner
        // methods have no such check.
        if (GameMain.GetInstance().isApprove)
        {
            return;
        }
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showFlowAd", data);
    }

    // 隐藏广告
    public static void HideFlowAd(string data = "")
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("hideFlowAd", data);
    }

    // 展示banner广告
    public static void ShowBannerAd(string data = "")
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showBannerAd", data);
    }

    // 隐藏banner广告
    public static void HideBannerAd(string data = "")
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("hideBannerAd", data);
    }

    // 供游戏展示开屏广告, 广告加载成功之后自然展示, 失败则无回调
    public static void ShowSplashAd(string data = "")
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("showSplashAd", data);
    }

    // 供游戏隐藏开屏广告
    public static void HideSplash()
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        unity.CallStatic("hideSplash");
    }

    //打点
    public static void ReportAppLog(string eventName, string data = null)
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // When data is omitted it defaults to null and is forwarded to Java as null.
        unity.CallStatic("reportAppLog", eventName, data);
    }
    public static string IsRedConfig(string data)
    {
        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // The Java string is returned as is, with no parsing, so a null result passes straight
        // through.
        return unity.CallStatic<string>("isRedConfig", data);
    }

    public static void SetVibrator(long time)
    {
        // Vibration is skipped entirely when GameMain's IsVibrator setting is off, and no Java
        // call is made.
        if (!GameMain.GetInstance().IsVibrator)
        {
            return;
        }

        using var unity = new AndroidJavaClass("com.evvotro.brigde.UnityBridge");
        // time is a long, and CallStatic builds the Java signature from the argument types.
        // Passing a different numeric type would therefore look up a different signature.
        unity.CallStatic("setVibrator", time);
    }

    /*微信登录(SD测试)*/
    public static void SendLoginWX()
    {
        // Both outcomes become EventBus events with a null payload. The reply and the error text
        // are dropped, so listeners of WX_LOGIN_SUCCESS and WX_LOGIN_FAIL learn only which outcome
        // happened.
        NativeAsyncApi.Instance.ExecAndroidAction(
            actionName: "loginWx",
            cbSuccess: (JObject res) =>
            {
                EventBus.GetInstance().Emit(EventDef.WX_LOGIN_SUCCESS, null);
            },
            cbFail: err =>
            {
                EventBus.GetInstance().Emit(EventDef.WX_LOGIN_FAIL, null);
            }
        );
    }
    #endregion
}
