/// <summary>
/// Holds the string keys that name events. Every value is distinct within the class, so no two
/// fields collide as keys. The first eight fields are const, so their text is compiled into the
/// code that uses them and can serve as switch case labels. The remaining fields are static
/// readonly, so they are read at runtime and cannot be used as case labels.
/// </summary>
public class EventDef
    {
        /// <summary>
        /// Its value differs from REFRESH_ALL_UI's, so a handler registered under one key is not
        /// reached by an event sent under the other.
        /// </summary>
        public const string H5_CALLBACK_REFRESHALLUI = "--h5-callback-refreshallui--"; // h5 刷新所有数据 回调
        public const string CHECK_HAS_OPEN_2LEVEL_UI = "--check-has-open-2level-ui--";
        public const string OPEN_RANKINGLIST_UI = "--open-rankinglist-ui--"; // 打开排行榜UI
        public const string OPEN_POOLGOLD_UI = "--open-poolgold-ui--"; // 打开currencyUI
        public const string OPEN_RANKING_PANEL = "--open-ranking-panel--"; // 打开排行榜面板
        public const string OPEN_TASK_PANEL = "--open-task-panel--"; // 打开任务面板
        public const string OPEN_WITHDRAW_RECORD_PANEL = "--open-withdraw-record-panel--"; // 打开提现记录面板
        public const string RESTART_GAME_SHOW_FULL_VIDEO_AD = "--restart-game-show-full-video-ad--"; // 重新开始游戏显示插屏广告

        /// <summary>
        /// From here on the keys are static readonly, so a dispatcher has to match them with if
        /// chains or dictionary lookups rather than a switch.
        /// </summary>
        public static readonly string WX_LOGIN_SUCCESS = "--wx-login-success--"; // 微信登录成功
        public static readonly string WX_LOGIN_FAIL = "--wx-login-fail--"; // 微信登录失败
        public static readonly string UPDATE_USER_WX_INFO = "--update-user-wx-info--"; // 更新微信登录用户微信信息
        public static readonly string UPDATE_USER_GOLD = "--update-user-gold--"; // 更新微信登录用户金币信息
        public static readonly string UPDATE_USER_MONEY = "--update-user-money--"; // 更新微信登录用户金额信息
        public static readonly string UPDATE_MONEY_EXCHANGE_RATE = "--update-money-exchange-rate--"; // 更新微信登录用户交换比例
        public static readonly string UPDATE_CLOCK_IN_INFO = "--update-clock-in-info--"; // 更新微信登录用户打卡相关信息

        public static readonly string REFRESH_ALL_UI = "--refresh-all-ui--"; // 刷新所有的ui

        public static readonly string UPDATE_CASH_PAD = "--update-cash-pad--";// 刷新toggle 红点状态
        public static readonly string RELAYOUT_CASH_SV = "--relayout-cash-scrollview--";

        /// <summary>
        /// Task, rank, cash, turntable and withdraw-record data each get a REFRESH key and a
        /// LOAD…SUCCESS key with different strings, so subscribing to one of a pair does not catch
        /// the other.
        /// </summary>
        public static readonly string REFRESH_TASK_DATA = "--refresh-task-data--";
        public static readonly string LOAD_TASK_DATA_SUCCESS = "--load-task-data-success--";

        /// <summary>
        /// Its text differs from REFRESH_RANK_RECORD_DATA's, so the two are separate keys even
        /// though both concern rank records.
        /// </summary>
        public static readonly string RANKING_GOLD_RECORD_DATA = "--ranking-gold-record-data--"; // 收到全部记录
        public static readonly string REFRESH_RANK_DATA = "--refresh-rank-data--";
        public static readonly string REFRESH_RANK_RECORD_DATA = "--refresh-rank-record-data--"; // 刷新记录消息
        public static readonly string LOAD_RANK_DATA_SUCCESS = "--load-rank-data-success--";
        public static readonly string LOAD_RANK_RECORD_DATA_SUCCESS = "--load-rank-record-data-success--";


        public static readonly string REFRESH_CASH_DATA = "--refresh-cash-data--";
        public static readonly string LOAD_CASH_DATA_SUCCESS = "--load-cash-data-success--";

        public static readonly string REFRESH_TURNTABLE_DATA = "--refresh-turntable-data--";
        public static readonly string LOAD_TURNTABLE_DATA_SUCCESS = "--load-turntable-data-success--";

        public static readonly string NATIVE_TASK_SUCCESS = "--native-task-success--"; // 每日任务成功
        public static readonly string NATIVE_TASK_FAIL = "--native-task-fail--";

        public static readonly string PLAY_INSTER_AD = "play-inster-ad"; // 播放插屏广告

        public static readonly string START_GAME = "--start-game--"; // 开始游戏

        public static readonly string LOAD_INVITE_DATA_SUCCESS = "--load-invite-data-success--";

        public static readonly string LOAD_WITHDRAW_RECORD_DATA_SUCCESS = "--load-withdraw-record-data-success--";
        public static readonly string REFRESH_WITHDRAW_RECORD_DATA = "--refresh-withdraw-record-data--";// 刷新结构数据
        public static readonly string REFRESH_ADD_WITHDRAW_RECORD_DATA = "--refresh-add-withdraw-record-data--"; // 刷新记录消息

        /// <summary>
        /// 存钱罐红点显示
        /// </summary>
        public static readonly string SHOW_POOLGOLD_BTN_RED_DOT = "--show-poolgold-btn-red-dot--";
        /// <summary>
        /// GameMain raises the show and hide red-dot events under the GameMainEvents strings, which
        /// PoolGoldBtn listens to.
        /// </summary>
        public static readonly string HIDE_POOLGOLD_BTN_RED_DOT = "--hide-poolgold-btn-red-dot--";
        /// <summary>
        /// GameMain raises the pool gold updates under the UserDataEvents strings of the same name.
        /// </summary>
        public static readonly string UPDATE_POOL_GOLD = "--update-pool-gold--";
        /// <summary>
        /// These pool-gold keys and the red-dot keys above are wrapped in dashes, while the
        /// same-named fields in GameMainEvents and UserDataEvents start with "evt.". Because the
        /// strings never match across classes, sender and listener must use the same class's field.
        /// </summary>
        public static readonly string UPDATE_POOL_GOLD_MAX = "--update-pool-gold-max--";
    }
