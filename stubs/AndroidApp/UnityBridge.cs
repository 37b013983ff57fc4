// Stand-in for the Android app's Java class com.evvotro.brigde.UnityBridge: ads, WeChat login and requests to the game server.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AndroidApp
{
    public class UnityBridge
    {
        private const string DeviceId = "stand-in-device";
        private readonly JObject settings;
        private readonly Action<string, string, string> unitySendMessage;
        private readonly Action<bool> setFocus;

        public UnityBridge(string settingsPath, string bundleRoot, Func<DateTime> clock,
                           Action<string, string, string> unitySendMessage, Action<bool> setFocus)
        {
            this.settings = JObject.Parse(File.ReadAllText(settingsPath));
            this.unitySendMessage = unitySendMessage;
            this.setFocus = setFocus;
            LoggedIn = (bool)settings["logged_in"];
            Server = new GameServer((JObject)settings["player"], bundleRoot, clock);
        }

        private GameServer Server { get; }

        private bool LoggedIn { get; set; }


        public static string SettingsPath(string defaultPath)
        {
            string path = Environment.GetEnvironmentVariable("PUZZLE_APP_SETTINGS");
            return string.IsNullOrEmpty(path) ? defaultPath : path;
        }

        public object CallStatic(string method, object[] args)
        {
            Console.Error.WriteLine("[App] " + method + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
            switch (method)
            {
                case "postMessage":
                    PostMessage(JObject.Parse((string)args[0]));
                    return null;
                case "getConfig":
                    return new JObject
                    {
                        ["is_approve"] = settings["is_approve"],
                        ["is_setting"] = settings["is_setting"],
                        ["is_daily_sign_in"] = settings["is_daily_sign_in"]
                    }.ToString(Formatting.None);
                case "isLogin":
                    return LoggedIn;
                case "getUserInfo":
                    return LoggedIn ? new JObject { ["nickname"] = settings["nickname"], ["avatar"] = settings["avatar"] }.ToString(Formatting.None) : null;
                case "getUserToken":
                    return LoggedIn ? "token-" + DeviceId : "";
                case "getUID":
                    return DeviceId;
                case "getVersionInfo":
                    return (string)settings["version"];
                case "isShanhuTaskValid":
                    return (int)settings["shanhu_task_valid"];
                case "isAdPermission":
                case "isActiveAppAdPermission":
                case "IsInstlAdReady":
                case "isFlowAdReady":
                    return true;
                case "isRedConfig":
                    return "0";
                case "showDD":
                case "showCbdTaskList":
                case "showXianWan":
                case "showRewardTaskList":
                case "showShanhuTask":
                case "showClickEcpmTask":
                case "showPopEcpmTask":
                    // The app's task page covers the game until the player comes back.
                    setFocus(false);
                    setFocus(true);
                    return null;
                case "setMaxLevel":
                case "setVibrator":
                case "reportAppLog":
                case "showToastMsg":
                case "showFlowAd":
                case "hideFlowAd":
                case "showBannerAd":
                case "hideBannerAd":
                case "showSplashAd":
                case "hideSplash":
                case "showShanhuAd":
                case "hideShanhuAd":
                case "showXieYi":
                case "showYinSi":
                case "appExit":
                case "requestActivePersmission":
                    return null;
                default:
                    Console.Error.WriteLine("[App] unknown method " + method);
                    return null;
            }
        }

        /// <summary>
        /// Answers a NativeRequestData (action_name "requestNet") or a NativeCallData with
        /// {handler, error, data}, sent to SentManager.OnMessageReceive.
        /// </summary>
        private void PostMessage(JObject call)
        {
            string error = null;
            JToken data = new JObject();
            switch ((string)call["action_name"])
            {
                case "requestNet":
                    // A route listed under failing_routes fails as an unreachable network would, with network_error's text.
                    if (settings["failing_routes"]?.Any(r => (string)r == (string)call["route_path"]) == true)
                    {
                        error = (string)settings["network_error"] ?? "网络连接失败";
                        break;
                    }
                    data = Server.Handle((string)call["route_path"], call["params_data"] as JObject);
                    break;
                case "showReward":
                case "showFullVideoAd":
                    data = new JObject
                    {
                        ["is_complete"] = settings["ad_complete"],
                        ["ecpm"] = 30f,
                        ["ad_platform"] = "stand-in",
                        ["sub_ad_platform"] = "stand-in",
                        ["plan"] = "stand-in",
                        ["group"] = "stand-in"
                    };
                    break;
                case "showInster":
                    break;
                case "isShowClickEcpmButton":
                    data = new JObject { ["isShow"] = settings["show_click_ecpm_button"] };
                    break;
                case "loginWx":
                    if ((bool)settings["login_succeeds"])
                    {
                        LoggedIn = true;
                    }
                    else
                    {
                        error = "登录失败";
                    }
                    break;
                case "logOut":
                case "removeAccount":
                    LoggedIn = false;
                    break;
                default:
                    error = "不支持的操作";
                    break;
            }
            JObject reply = new JObject { ["handler"] = call["handler"], ["error"] = error, ["data"] = data };
            unitySendMessage("SentManager", "OnMessageReceive", reply.ToString(Formatting.None));
        }
    }
}
