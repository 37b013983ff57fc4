/*
 * Player state reply. It holds gold, coupons and diamonds as total-and-used pairs, stage and level
 * numbers, pool gold figures, display flags, and nested arrays for timed red packets, badges and
 * props. game_state keeps the GameState value as a plain int rather than as the enum type.
 */
using UnityEngine;

[SerializeField]
public class GameInfoS2C
{
    public long ts;
    public float amount;    //玩家总金额
    /// <summary>前置条件：帮好友复活的次数</summary>
    public int help_count;
    /// <summary>本次打开界面是否是新用户</summary>
    public int is_new_user;
    public int stage;   //玩家阶段
    /// <summary>
    /// Gold, coupons and diamonds each come as a running total plus an amount already used.
    /// </summary>
    public long total_gold;
    public long used_gold;
    public int total_coupon;
    public int used_coupon;
    public bool show_xianwan;
    public bool show_mgxq;
    public bool show_cpd;
    public bool show_doudou;
    [SerializeField]
    public InsterRedPacketsInfo[] instl_red_packets;
    [SerializeField]
    public BadgeItem[] badges;
    [SerializeField]
    public RedPacketsInfo[] red_packets;  //定时红包

    public int total_diamond;
    public int used_diamond;

    /// <summary>
    /// The progress bar is remainder_red_packet over total_red_packet, so 2.5 of 10 gives 25%.
    /// </summary>
    public class InsterRedPacketsInfo
    {
        public int id;
        /// <summary>记录总的红包金额，进度条分母</summary>
        public float total_red_packet;
        /// <summary>当前红包金额，进度条分子</summary>
        public float remainder_red_packet;
        /// <summary>持续时间</summary>
        public float duration;
        /// <summary>红包剩余时间</summary>
        public long left_seconds;
        public RewardItem reward;
    }


    public class RewardItem
    {
        public int gold;
    }

    public int level;
    public int max_level;
    public int yesterday_pool_gold;
    public int today_pool_gold;
    public int max_pool_gold;
    public bool show_instl;
    public float fly_box_left_time;
    /// <summary>
    /// GetHashCode of an int-backed enum returns its underlying value, so this starts at 0 (def),
    /// and fail corresponds to 1.
    /// </summary>
    public int game_state = GameState.def.GetHashCode();

    public enum GameState
    {
        def,
        fail //仅仅表示玩家失败后，开始保存，看到通关失败界面，服务器会下发这个状态
    }
    public PropsItem[] props; //道具信息
    public int score; //服务器控制的玩家实际分数
    public LevelConf level_conf;
    /// <summary>
    /// Nested so that level_conf carries its own score, apart from the top-level score field.
    /// </summary>
    public class LevelConf
    {
        public int score;   
    }
    public class RedPacketsInfo
    {
        public int id;
        public long left_seconds;
        public float duration;
    }

    public class MedalItem
    {
        public string medal; //勋章名字
        public int level;     //勋章等级
    }
    [SerializeField]
    public class BadgeItem
    {
        [SerializeField]
        public string pos;
        [SerializeField]
        public bool has_badge; //是否显示高亮，判断玩家是否领取
    }
    public class PropsItem
    {
        public int propsId;
        public int count;
    }

}
