/// <summary>
/// Holds an int delay and a float rate for each of nine ad moments: success, success reward, fail,
/// revive, restart, stage reward, medal reward, online red packet opening, and online red packet
/// reward. The fields are public, mutable and have no initialisers, so any field that is never set
/// stays 0.
/// </summary>
public class InsterAdConfig
    {
        public int success_ad_delay;
        public float success_ad_rate;

        public int success_reward_ad_delay;
        public float success_reward_ad_rate;

        public int fail_ad_delay;
        public float fail_ad_rate;

        public int revive_ad_delay;
        public float revive_ad_rate;

        /// <summary>
        /// 重新开始关卡
        /// </summary>
        public int restart_ad_delay;
        public float restart_ad_rate;

        public int stage_reward_ad_delay;
        public float stage_reward_ad_rate;

        public int medal_reward_ad_delay;
        public float medal_reward_ad_rate;

        public int open_onlinered_ad_delay;
        public float open_onlinered_ad_rate;

        /// <summary>
        /// 领取提现红包
        /// </summary>
        public int onlinered_reward_ad_delay;
        public float onlinered_reward_ad_rate;

    }
