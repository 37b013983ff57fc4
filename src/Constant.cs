/*
 * Holds the client's fixed settings and shared static helpers: endpoint paths, compile-time mode
 * switches and reward enums. The helpers cover number and time formatting, hex colors, Newtonsoft
 * JSON field checks and string filtering. MergePart and GetTopPart work together: MergePart
 * relinks merged Part objects into one parent chain under a model, and GetTopPart climbs back up
 * to the piece directly under the object tagged "Model". The only mutable state is the counter
 * that GetEventKey advances on every call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Constant
{
    public const string GAME_NAME = "开心拼图";
    public const string SERVER_URL = "https://api.puzzle-game.example/";

    /*--------------------------------------- 测试数据 -------------------------------------*/
    public const string TEST_CHANNEL = "unity_editor_channel";
    public const string TEST_TOKEN = "YOUR_TEST_TOKEN";
    public const string TEST_UID = "10286";
    public const string TEST_PLATFORM = "juliang";
    public const string TEST_GROUP = "common1_xxxx";
    public const string TEST_PLAN = "plan001";

    // 请求接口
    public const string VISIT = "user/visit" ;
    /// <summary>
    /// These are endpoint paths passed as the first argument of NetUtils.PostRequest, as
    /// ConnectManager does with ITEM_ADD, GAME_WIN and GAME_DATA.
    /// </summary>
    public const string WX = "user/wx" ;
    public const string GAME_DATA = "game/info";
    public const string LEVEL_LIST = "game/stage/list";
    public const string CONFIG = "client/conf";
    public const string VERSION = "client/version";
    public const string PAY_INFO = "pay/info";
    public const string PAY_START = "pay/start";
    public const string PAY_HISTORY = "pay/history";
    public const string RED_PACKET_RECEIVE = "game/redpacket/receive";
    public const string INSTER_RED_PACKET_RECEIVE = "game/redpacket/insertscreen";
    public const string GOLD_HISTORY = "game/gold/history";
    public const string DAILY_SIGNIN_INFO = "game/sign/info";
    public const string DAILY_SIGNIN = "game/sign/save";
    public const string REWARD_AD_CONFIG = "reward/ad";
    public const string TASK_LIST = "task/list";
    public const string ANDROID_METHOD_POST = "postMessage";
    public const string USER_REDPACKET_GET = "user/redpacket/get";
    public const string STAGE_BASE_REWARD = "game/stage/base/reward";
    public const string TURNTABLE_DATA = "wheel/info";
    public const string TURNTABLE_RUN = "wheel/lottery";
    public const string GAME_WIN = "game/stage/success";
    public const string ITEM_INFO = "game/item/info";
    public const string ITEM_USE = "game/item/use";
    public const string ITEM_ADD = "game/item/add";
    public const string POOLGOLD_ADDLIMIT = "game/poolgold/scale";
    public const string POOLGOLD_INFO = "game/poolgold/info";
    public const string POOLGOLD_RECEIVE = "game/poolgold/receive";
    public const string CONDITION_UPDATE = "condition/update";

    public const string TOOL_OPENSPECIAL = "tool/openspecial";

    //Event
    public const string EVENT_CLOSE_RED_SHOW_INSTER_AD = "CloseShowInsterAd";

    public const string oss = "https://m.puzzle-cdn.example/pintu/mapData-1.json";

    public enum TileMode
    {
        show,
        hide
    }
    public const TileMode TileModeState = TileMode.hide;

    public enum ConnectMode
    {
        local,
        online
    }

    public enum AndroidPost
    {
        unity,
        android,
    }

    /// <summary>
    /// As const values, these selections are fixed at compile time for the whole build, and
    /// changing one needs a rebuild.
    /// </summary>
    public const ConnectMode ConnectModeState = ConnectMode.online;
    public const AndroidPost AndroidPostState = AndroidPost.android;
    public const string ANDROIDCLASS = "com.evvotro.brigde.UnityBridge";

    public const string CN = "china";
    public const string US = "usa";

    public const float TILE_DISTANCE_MAX = 0.5f;
    public const float TILE_DISTANCE_MIN = 0.01f;


    public const float PIXELRATE = 0.4658475f;
    //防止key重复加一个数
    private static float keyL ;

    public static string ToFixedFloor(float num, int digits)
    {
        // factor is 10^digits stored in an int, so digits must stay within 0 to 9. For
        // ToFixedFloor(3.14159f, 2), factor is 100, Floor(314.159) is 314, and the result is
        // "3.14".
        int factor = (int)System.Math.Pow(10, digits);
        // Floor rounds toward negative infinity, so negatives move away from zero: -1.234 with 1
        // digit gives Floor(-12.34) = -13 and returns "-1.3".
        double newNum = System.Math.Floor(num * factor) / factor;

        return newNum.ToString("F" + digits);
    }

    //时间戳转DateTime字符串
    public static string unix2Str(long unixTimestamp, string fmt)
    {
        // The epoch is converted to local time first, so adding seconds gives local wall-clock
        // time; timestamp 0 in a UTC+8 zone shows as 08:00 on the epoch day.
        System.DateTime startTime = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), TimeZoneInfo.Local);
        // 当地时区
        System.DateTime dt = startTime.AddSeconds(unixTimestamp);
        return dt.ToString(fmt);
    }


    /// <summary>
    /// 合并方法
    /// </summary>
    /// <param name="partT1">1块积木</param>
    /// <param name="partT2">2块积木</param>
    public static void MergePart(Transform model,Transform partT1, Transform partT2)
    {
        if (GameMain.GetInstance() != null) //编辑器(MapEditor)场景里没有 GameMain 和 HelpUI
        {
            // At the first help step, a merge moves the help to HelpOver. Every merge inside a
            // game scene also stops the prompt button's shaking and calls StartMergeTimer.
            HelpUI.GetInstance().target1 = partT1.gameObject;
            if (HelpUI.StepNum == HelpUI.HelpState.HelpStep1 && HelpUI.GetInstance().target1 == partT1.gameObject)
            {
                HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpOver); //移动放到后续的合并上
            }

            GameMain.GetInstance().promptBtn.StopShakingAnimation();
            GameMain.GetInstance().StartMergeTimer();
        }
        // Parenting partT1 under partT2 first lets one GetComponentsInChildren call collect every
        // Part of both pieces, including partT2 itself and any nested parts.
        partT1.SetParent(partT2);
        Part[] parts = partT2.GetComponentsInChildren<Part>();
        for (int i = 0; i < parts.Length; i++)
        {
            // Every collected part becomes a direct child of model, which flattens the old nesting
            // before the new chain is built.
            parts[i].transform.SetParent(model.transform);
        }
        // The double loop swaps whenever parts[i] has a larger siblingIndex than parts[j], over
        // all pairs. This leaves the array in descending siblingIndex order, so indexes 5, 2, 7
        // end as 7, 5, 2.
        for (int i = 0; i < parts.Length; i++)
        {
            for (int j = 0; j < parts.Length; j++)
            {
                if (parts[i].siblingIndex > parts[j].siblingIndex)
                {
                    Part tempP = parts[i];
                    parts[i] = parts[j];
                    parts[j] = tempP;
                }
            }
        }
        // Each part becomes the child of the next one, so the last part, with the lowest
        // siblingIndex, stays under model as the chain's root. With 7, 5, 2, part 7 hangs under 5
        // and part 5 under 2.
        for (int i = 0; i < parts.Length; i++)
        {
            if(i != parts.Length - 1)
            parts[i].transform.SetParent(parts[i + 1].transform);
        }
    }

    public static Transform GetTopPart(Transform p)
    {
        // Recurses until the parent is tagged "Model". If no ancestor has that tag, the walk
        // reaches a null parent and throws. For a part in a chain built by MergePart, the result
        // is the member with the lowest siblingIndex.
        if (p.parent.tag == "Model")
        {
            return p;
        }
        return GetTopPart(p.parent);
    }

    public static string ConvertToKMG(double data, int decimalPlaces = 2)
    {
        string kmgLogo = "";
        int unitConvert = 1000;

        // Units step by 1000 on the absolute value, so negatives keep their sign. For example,
        // 1234567 is below 1000^3, is divided by 1000^2 to 1.234567, and rounds to "1.23M".
        if (Math.Abs(data) < unitConvert)
        {
            kmgLogo = "";
            return Math.Round(data, decimalPlaces) + kmgLogo;
        }
        else if (Math.Abs(data) < Math.Pow(unitConvert, 2))
        {
            kmgLogo = "K";
            return Math.Round(data / unitConvert, decimalPlaces) + kmgLogo;
        }
        else if (Math.Abs(data) < Math.Pow(unitConvert, 3))
        {
            kmgLogo = "M";
            return Math.Round(data / Math.Pow(unitConvert, 2), decimalPlaces) + kmgLogo;
        }
        else if (Math.Abs(data) < Math.Pow(unitConvert, 4))
        {
            kmgLogo = "G";
            return Math.Round(data / Math.Pow(unitConvert, 3), decimalPlaces) + kmgLogo;
        }
        else
        {
            // Values at or above 1000^4 all use T, with no larger unit, so 5e15 gives "5000T".
            kmgLogo = "T";
            return Math.Round(data / Math.Pow(unitConvert, 4), decimalPlaces) + kmgLogo;
        }

    }

    public static Color HexToColor(string hex)
    {
        // Removes every "0x" or "#" in the string, then reads hex pairs as red, green and blue,
        // and as alpha only when 8 characters remain. Alpha otherwise stays 1, so "#FF8000" gives
        // about (1, 0.502, 0, 1).
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);


        var maxValue = 255f;
        var a = 255f / maxValue;
        // Fewer than 6 remaining characters make Substring throw, and non-hex digits make
        // byte.Parse throw FormatException.
        var r = (byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / maxValue);
        var g = (byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / maxValue);
        var b = (byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / maxValue);
        if (hex.Length == 8)
        {
            a = (byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / maxValue);
        }
        return new Color(r, g, b ,a);

    }
    /// <summary>
    /// 时间戳转换成日期格式String  将秒级时间戳转为本地时间 转为月日时分秒
    /// </summary>
    /// <param name="timeStamp">要转换的时间戳</param>
    /// <returns>返回转换好的String</returns>
    public static string TimeStampToDateString(String timeStamp)
    {
        // 格式化
        System.DateTime startTime = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), TimeZoneInfo.Local);
        // 当地时区
        System.DateTime dt = startTime.AddSeconds(double.Parse(timeStamp));
        // 显示成分月日时分秒格式


        return dt.ToString("MM月dd日 HH:mm:ss");

    }
    /// <summary>
    /// Uses the same epoch conversion as TimeStampToDateString but returns the DateTime itself.
    /// double.Parse follows the current culture, keeps fractional seconds and throws
    /// FormatException on non-numeric text.
    /// </summary>
    public static System.DateTime TimeStampToDateTime(String timeStamp)
    {
        // 格式化
        System.DateTime startTime = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc), TimeZoneInfo.Local);
        // 当地时区
        System.DateTime dt = startTime.AddSeconds(double.Parse(timeStamp));
        return dt;

    }

    public static string GetTimeStamp(bool bflag = false)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        // Convert.ToInt64 rounds the double to the nearest integer, halves to even, instead of
        // truncating. bflag true gives seconds and false gives milliseconds.
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds);
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds);
        // The number is returned after a "?v=" prefix, so 12345 becomes "?v=12345".
        return "?v=" + ret;
    }

    /// <summary>
    /// Uses the same computation as GetTimeStamp but returns the number without the prefix.
    /// </summary>
    public static long GetTimeStampToLong(bool bflag = false)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long ret;
        if (bflag)
            ret = Convert.ToInt64(ts.TotalSeconds);
        else
            ret = Convert.ToInt64(ts.TotalMilliseconds);
        return ret;
    }

    public static string GetEventKey()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        // keyL grows by a fixed step on every call and is appended after the millisecond count, so
        // two calls in the same millisecond still give different strings.
        keyL+= 57.29578f;
        return Convert.ToInt64(ts.TotalMilliseconds)+ keyL.ToString();
    }

    public static bool IsURLStr(string s)
    {
        if (s.Contains("https://"))
        {
            return true;
        }
        return false;
    }

    public static bool IsNullStr(string s)
    {
        // Returns true for null, for empty, or for the literal word null in exactly three casings
        // (null, Null, NULL). A string of spaces or "nULL" returns false.
        if (s == null || s.Equals("null") || s.Equals("Null") || s.Equals("NULL") || s.Equals(string.Empty) || string.IsNullOrEmpty(s))
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    public static int BoolToInt(bool v)
    {
        if (v)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static bool IntToBool(int v)
    {
        // Only 1 maps to true; 0, 2, -1 and every other value map to false.
        if (v == 0)
        {
            return false;
        }
        else if (v == 1)
        {
            return true;
        }

        return false;
    }

    public enum RewardType
    {
        diamond = 1,
        gold = 2,
        iphone = 3,
        ipad = 4,
        pay_sign = -1,
        help = 5,
        telephone_charge5 = 6,
        telephone_charge100 = 7,
    }

    public enum RewardKey
    {
        Diamond,
        Gold,
        PaySign,  
    }

    public struct ConditionType
    {
        public const string ad = "ad";
        public const string adset = "adset";
        public const string special = "special";
        public const string share = "share";
    }

    //奖励比较复杂，需要单独判断
    public static RewardType GetRewardType(JObject reward)
    {
        // Starts as diamond, so a reward with none of the checked keys, or with an unknown
        // item_type, still reports diamond.
        var type = Constant.RewardType.diamond;
        // A wrapper object of the form {"reward": {...}} is unwrapped one level before the keys
        // are checked.
        if (HasField(reward, "reward"))
        {
            reward = reward.Value<JObject>("reward");
        }
        // Keys are tested in the order diamond, pay_ticket, gold, then item_type, so an object
        // holding both gold and diamond is reported as diamond.
        if (Constant.HasField(reward, "diamond"))
        {
            type = Constant.RewardType.diamond;
        }
        else if (Constant.HasField(reward, "pay_ticket"))
        {
            type = Constant.RewardType.pay_sign;
        }
        else if (Constant.HasField(reward, "gold"))
        {
            type = Constant.RewardType.gold;
        }
        else if (Constant.HasField(reward, "item_type"))
        {
            // item_type must match one of the strings below exactly, case included, or the default
            // stays.
            switch (reward.Value<string>("item_type"))
            {
                case "diamond":
                    type = Constant.RewardType.diamond;
                    break;
                case "pay_ticket":
                    type = Constant.RewardType.pay_sign;
                    break;
                case "gold":
                    type = Constant.RewardType.gold;
                    break;
                case "iphone":
                    type = Constant.RewardType.iphone;
                    break;
                case "ipad":
                    type = Constant.RewardType.ipad;
                    break;
                case "help":   //提示直接转换
                    type = Constant.RewardType.help;
                    break;
                case "telephone_charge5":
                    type = Constant.RewardType.telephone_charge5;
                    break;
                case "telephone_charge100":
                    type = Constant.RewardType.telephone_charge100;
                    break;
            }
        }

        return type;
    }

    /// <summary>
    /// 时间格式  时:分:秒
    /// </summary>
    /// <param name="s"></param>
    /// <returns>返回时间格式String</returns>
    public static string FormatTime(Int64 s)
    {
        // Splits total seconds into parts: 3725 gives 1, 2 and 5 and is formatted "1:02:05", 125
        // gives "02:05", and 7 gives "00:07". The hour is not zero-padded.
        Int64 hour = s / 3600;
        s = s - hour * 3600;
        Int64 minute = s / 60;
        s = s - minute * 60;
        Int64 second = s;
        string temp = "";
        if (hour > 0)
        {
            temp = hour.ToString() + ":" + minute.ToString("00") + ":" + second.ToString("00");
        }
        if (hour == 0 && minute > 0)
        {
            temp = minute.ToString("00") + ":" + second.ToString("00");
        }
        if (hour == 0 && minute == 0)
        {
            temp = "00:" + second.ToString("00");
        }
        // The text is built before this check. Integer division truncates toward zero, so -5
        // leaves second at -5 and an empty string is returned.
        if (second < 0)
        {
            return "";
        }

        return temp;
    }
    /// <summary>
    /// 添加/替换数据字段
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    /// <param name="v"></param>
    public static void SetField(ref JObject data, string key, JToken v)
    {
        // An existing key has its value token replaced where it stands, and a missing key is
        // appended, so Add never sees a duplicate key.
        if (HasField(data, key))
        {
            data[key].Replace(v);
        }
        else
        {
            data.Add(key, v);
        }
    }
    /// <summary>
    /// 检查是否存在key字段
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool HasField(JObject data, string key)
    {
        // Scans only top-level properties with an exact, case-sensitive key match; nested keys are
        // not searched, and a null data throws.
        foreach (var i in data)
        {
            if (i.Key == key)
            {
                return true;
            }
        }

        return false;
    }

    public static int GetFieldCount(JObject data)
    {
        int i = 0;
        // Counts only top-level properties, by enumerating them.
        foreach (var index in data)
        {
            i++;
        }

        return i;
    }
    public static bool HasShieldStr(string str)
    {
		bool b = false;
        List<string> shieldStrList = new List<string>();
        shieldStrList.Add("http");
        shieldStrList.Add(".com");
        for (int i = 0; i < shieldStrList.Count; i++)
        {
			// Contains is case-sensitive, so "HTTP" or ".COM" does not match. The loop keeps
			// checking after a hit, but b stays true.
			if(str.Contains(shieldStrList[i])){
				b = true;
			}
        }
		return b;
    }

	public static string ShieldStr(string str)
	{
		List<string> shieldStrList = new List<string>();
		// Removal runs in list order: first the dot-separated pieces of SERVER_URL, then "/",
		// "http", "." and "com". Because "." comes before "com", "a.com" becomes "acom" and then
		// "a".
		shieldStrList.AddRange(SERVER_URL.Split('.'));
		shieldStrList.Add("/");
		shieldStrList.Add("http");
		shieldStrList.Add(".");
		shieldStrList.Add("com");
		for (int i = 0; i < shieldStrList.Count; i++)
		{
			str = str.Replace(shieldStrList[i], "");
		}
		return str;
	}
}
