/// <summary>
/// Holds const display strings. The colour codes are six-digit hex values without a leading '#'.
/// The text templates contain {n}, {rate}, {count} or {rmb} markers that callers must replace, and
/// some of them embed Unity rich-text color and size tags.
/// </summary>
public class StrConfig
    {
        /// <summary>
        /// Because the values have no '#', one must be added when building a tag, as in
        /// "&lt;color=#" + value + "&gt;".
        /// </summary>
        public const string TASK_TEXT_PROGRESS_H_COLOR = "46ad38";
        public const string TASK_TEXT_PROGRESS_L_COLOR = "474477";

        public const string INFO_TEXT_BLUE_THIN_COLOR = "599bc3";
        public const string INFO_TEXT_BLUE_DEEP_COLOR = "0d6c94";

        public const string INFO_TEXT_BROWN_THIN_COLOR = "a5846c";
        /// <summary>
        /// 7A553D is one step away from NORMAL_MONEY_COLOR's 7A553C, so these are separate colours
        /// and editing one does not change the other.
        /// </summary>
        public const string INFO_TEXT_BROWN_DEEP_COLOR = "7A553D";

        public const string SELECTED_MONEY_COLOR = "33a70e";
        public const string NORMAL_MONEY_COLOR = "7A553C";

        public const string MONEY_INFO_RED_COLOR = "f04242";

        public const string LABEL_BTN_H_TEXT_COLOR = "3c78e7";
        public const string LABEL_BTN_L_TEXT_COLOR = "82d8fc";

        /// <summary>
        /// It has the same value as LABEL_BTN_H_TEXT_COLOR, but the two are separate constants.
        /// </summary>
        public const string TITLE_BLUE_COLOR = "3c78e7";
        public const string TITLE_PURPLE_COLOR = "9957dd";

        public const string CLICK_TIMES_GREY_COLOR = "9f9789";
        public const string CLICK_TIMES_GREEN_COLOR = "46af38";

        public const string GOLD_TEXT_INBTN_COLOR = "bf7832";

        public const string PANEL_TEXT_BLUE_COLOR = "a9e2fd";
        public const string PANEL_TEXT_GOLD_COLOR = "fef5a9";

        public const string BTN_TEXT_BLACK_COLOR = "7b553a";
        public const string BTN_TEXT_GREY_COLOR = "7b6d60";

        public const string STR_S_COLOR = "ABE2FC";
        public const string STR_S_IMPORTANT_COLOR = "FFEC75";

        /// <summary>
        /// For example, replacing {n} with 5 yields "第&lt;color=#FFFFFF&gt;&lt;size=30&gt; 5
        /// &lt;/size&gt;&lt;/color&gt;关": the number is shown in white at size 30, with the spaces
        /// around it kept.
        /// </summary>
        public const string LEVEL_NUM_TEXT_STR = "第<color=#FFFFFF><size=30> {n} </size></color>关";
        public const string TOP_LEVEL_NUM_TEXT_STR = "历史最高{n}关";
        public const string POOL_GOLD_NUM_TEXT_STR = "昨日存钱罐:{n}";
        public const string TODAY_POOL_GOLD_NUM_TEXT_STR = "今日存钱罐:{n}";
        public const string BALL_NUM_TEXT_STR = "剩{n}球";

        /// <summary>
        /// Both markers must be replaced. The \n breaks the text onto two lines, so a rate of 3 and
        /// a count of 2 give "3倍领取" above "剩余:2次".
        /// </summary>
        public const string REWARD_BTN_STR = "{rate}倍领取\n剩余:{count}次";
        public const string FAIL_ADD_SCORE_TIMES_STR = "今日剩余{n}次"; // 多倍领取不到分数，在前台给用户步骤任务
        /// <summary>
        /// The colours ABE2FC and FFEC75 are written into this text directly, so changing
        /// STR_S_COLOR or STR_S_IMPORTANT_COLOR does not affect it.
        /// </summary>
        public const string SUCCESS_AD_TIMES_STR = "<color=#ABE2FC>今日剩余次数：<color=#FFEC75>{n}次</color></color>";
        public const string SUCCESS_VIDEO_TIME_STR = "约{n}秒";
        public const string BUY_TIMES_STR = "今日剩余：{n}次";
        public const string UNLIMITED = "无限制";

        /// <summary>
        /// 存钱罐info
        /// </summary>
        public const string POOLGOLD_INFO = "每<color=#D9170C>消除合成</color>1个球，都会有一笔<color=#D9170C>金币存入</color>存钱罐，记得明天来领取哦！";

        /// <summary>
        /// 存钱罐底部info
        /// </summary>
        public const string POOLGOLD_BOTTOM_INFO = "今日存钱明日领取，领取无需观看广告";
        
        /// <summary>
        /// 微信提现item info
        /// </summary>
        public const string WITHDRAW_ITEM_INFO = "<color=#FF3838>提现要求：需要{n}元，当前已有{rmb}元</color>";
    }
