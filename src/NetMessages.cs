/*
 * Plain data contracts for server messages. Classes ending in C2S derive from NetMessageC2S and
 * carry request fields, and those ending in S2C hold response payloads. Apart from one copy method
 * they contain no logic, so their field names and types are the wire format. Renaming a field
 * changes the key that a name-based serializer reads or writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its nested Item is marked Serializable and its list field has SerializeField. PayListS2C has the
/// same fields but neither attribute.
/// </summary>
public class PayInfoS2C
{
    [Serializable]
    public class Item
    {
        public int id;
        public int gold;
        public float amount;
        public string desc;
    }

    [SerializeField]
    public Item[] list;
    public int day_times;
    public float amount;
    public int gold;
    public int exchange_rate;
    public string desc;
}
public class PayListS2C
{
    public class Item
    {
        public int id;
        public int gold;
        public float amount;
        public string desc;
    }

    public Item[] list;
    public int day_times;
    public float amount;
    public int gold;
    public int exchange_rate;
    public string desc;
}
public class PayStartC2S : NetMessageC2S
{
    public int id;
}
public class PayStartS2C
{
    public int props_id;
    public string price;
}
public class PoolGoldAddLimitC2S : NetMessageC2S
{
    /// <summary>
    /// The ecpm field plus these five strings form the ad report shape, which the ExchangeGold,
    /// OnlineRedPacket, StageBaseReward and TurntableRun requests repeat.
    /// </summary>
    public float ecpm;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
}
public class PoolGoldAddLimitS2C
{
    public int gold;
    public int pool_gold;
    public int today_pool_gold;
    public int pool_gold_max;
    public int scale_count;
}
public class PoolGoldInfoS2C
{
    public int total_gold;
    public int pool_gold;
    public int pool_gold_max;
    public int scale_count;
    public bool free_collection;
}
public class PoolGoldReceiveS2C
{
    public int gold;
    public PoolGoldInfoS2C pool_gold_info;
}
public class RankAdvanceAddInfoC2S : NetMessageC2S
{
    public int page;
}
public class RankAdvanceAddInfoS2C
{
    /// <summary>
    /// Reuses RankAdvanceInfoS2C.Item, so additional pages share the entry shape of the first
    /// response.
    /// </summary>
    public RankAdvanceInfoS2C.Item[] ranks;
    public int page;
}
public class RankAdvanceInfoS2C
{
    public class Item
    {
        /// <summary>
        /// Copies all eight fields one by one. Each field is a value type or a string, so the copy
        /// shares nothing mutable with its source. Any field later added to Item is not copied
        /// unless it is listed here.
        /// </summary>
        public RankAdvanceInfoS2C.Item Copy()
        {
            return new RankAdvanceInfoS2C.Item
            {
                uid = this.uid,
                rank = this.rank,
                avatar = this.avatar,
                stage = this.stage,
                reward = this.reward,
                praise = this.praise,
                is_praise = this.is_praise,
                score = this.score
            };
        }
        public int uid;
        public string rank;
        public string avatar;
        public int stage;
        public int reward;
        public int praise;
        public bool is_praise;
        public int score;
    }

    /// <summary>
    /// ranks is a List while sections is an array, so only ranks can grow by appending entries.
    /// </summary>
    public List<Item> ranks;
    public Item[] sections;
    public Item my_rank;
}
public class RankAdvancePraiseC2S : NetMessageC2S
{
    public int praise_uid;
}
public class RankAdvancePraiseS2C
{
    public int reward;
    public int reward_praised;
    public int praise_count;
}
public class RewardAdCbData
{
    public float ecpm;
    public string sub_ad_platform;
    public string ad_platform;
    public string plan;
    public string group;
    public bool is_complete;
}
public class RewardAdData
{
    public string pos;
    public string ui_type;
}
public class ShopConfC2S : NetMessageC2S
{
    public int level_id;
}
public class ShopConfItemS2C
{
    public int props_id;
    public string price;
}
public class SuccessInfoS2C
{
    public int gold;
    public string pos;
    public int ad_count;
    public int sub_level_score;
    public int sur_plus_score;
}
public class TestDataC2S : NetMessageC2S
{
    public string bbs_c2s;
}
public class TestDataS2C
{
    public class PayItem
    {
        public int id;
        public int diamond;
        public float amount;
        public int rate;
        public int cash_state;
    }

    public class Pay
    {
        public List<PayItem> list;
    }

    public Pay pay;
}
public class TurntableInfoS2C
{
    public class PhysicalItem
    {
        public int id;
        public int my_fragment;
        public int total_fragment;
    }

    public float left_time;
    public PhysicalItem[] physical_goods;
}
public class TurntableRunC2S : NetMessageC2S
{
    public float ecpm;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
}
public class TurntableRunS2C
{
    public int reward;
    public float ecpm;
    public int left_time;
    /// <summary>
    /// This is a jagged array, so each inner float array is its own row and rows may differ in
    /// length.
    /// </summary>
    public float[][] ecpm_conf;
    public string ad_platform;
    public string sub_ad_platform;
    public string platform;
    public string group;
    public string plan;
}
