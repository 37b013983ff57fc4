/// <summary>
/// Request and response contracts for daily sign-in, gold exchange, red packets, level tasks and
/// stage rewards. Several reward payloads inherit UpTaskS2C, so they carry pre_reward and incr_rate
/// alongside their own gold fields. The sign-in result can also be reduced to the sign-in info
/// shape.
/// </summary>
public class DailySigninC2S : NetMessageC2S
{
    public int day;
    public int remainder_adCount;
}
public class DailySigninInfoC2S : NetMessageC2S
{
}
public class DailySigninInfoS2C
{
    public class SignItem
    {
        public int day;
        public int coupon;
        public int gold;
        public bool status;
    }

    public int ad_count;
    public int remainder_ad_count;
    public SignItem[] sign_list;
}
public class DailySigninS2C
{
    public class Reward : UpTaskS2C
    {
        public int gold;
        public int pool_gold;
        public int coupon;
    }

    public int ad_count;
    public int remainder_ad_count;
    public GameInfoS2C user_info;
    public Reward reward;
    public DailySigninInfoS2C.SignItem[] sign_list;

    /// <summary>
    /// Copies the two ad counters and leaves out user_info and reward. sign_list is assigned, not
    /// cloned, so both objects share the same array and the same SignItem instances.
    /// </summary>
    public DailySigninInfoS2C ToDailySigninInfoS2C()
    {
        return new DailySigninInfoS2C
        {
            ad_count = this.ad_count,
            remainder_ad_count = this.remainder_ad_count,
            sign_list = this.sign_list,
        };
    }
}
public class ExchangeGoldC2S : NetMessageC2S
{
    public string mode;
    public float ecpm;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
}
public class ExchangeGoldInfoS2C
{
    public float amount;
    public int total_gold;
    public int used_gold;
    public int total_diamond;
    public int used_diamond;
    public int cost;
    public int base_reward;
    public int base_used;
    public int base_total;
    public int ad_reward;
    public int ad_used;
    public int ad_total;
}
public class ExchangeGoldS2C
{
    public int reward;
    public ExchangeGoldInfoS2C info;
}
public class InsterRedPacketReceiveS2C
{
    public class RewardItem
    {
        public int gold;
    }

    /// <summary>
    /// This reward holds only gold and does not inherit UpTaskS2C, unlike the online and stage
    /// reward items.
    /// </summary>
    public RewardItem reward;
    public GameInfoS2C game;
}
public class LevelTaskInfoS2C
{
    public class Item
    {
        public int myCount;
        public int stage;
        public int reward;
        public int status;
    }

    public string tips;
    public int stage;
    public Item[] items;
}
public class OnlineRedPacketReceiveC2S : NetMessageC2S
{
    public int id;
    public float ecpm;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
}
public class OnlineRedPacketReceiveS2C
{
    public class RewardItem : UpTaskS2C
    {
        public int gold;
        public int pool_gold;
    }

    /// <summary>
    /// Carries GameInfoS2C under the key user_info, whereas InsterRedPacketReceiveS2C uses the key
    /// game.
    /// </summary>
    public RewardItem reward;
    public GameInfoS2C user_info;
}
public class StageBaseRewardC2S : NetMessageC2S
{
    public int mode;
    public float ecpm;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
    public long ts;
}
public class StageBaseRewardS2C
{
    public class RewardItem : UpTaskS2C
    {
        public int gold;
        public int pool_gold;
    }

    public RewardItem reward;
    public GameInfoS2C user_info;
}
public class UpTaskS2C
{
    public int pre_reward;
    public int incr_rate;
}
