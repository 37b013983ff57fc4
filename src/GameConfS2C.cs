/*
 * Configuration reply that holds flags and thresholds as plain fields, plus two JSON strings,
 * full_ad_conf and inster_ad_conf, that are read on demand. Each getter parses its string again on
 * every call and copies the named values into a small item class. Nothing is cached, so a change
 * to a string shows up on the next call. The nested item classes mirror the shapes those getters
 * read.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class GameConfS2C
{
    /// <summary>
    /// 预加载关卡数
    /// </summary>
    public int pre_load_stage;

    /// <summary>
    /// 全屏广告统一展示间隔
    /// </summary>
    public float full_video_duration;

    /// <summary>
    /// 展示用户协议开关
    /// </summary>
    public int show_protocol;

    /// <summary>
    /// 用户协议点击不同意时是否后直接退出
    /// </summary>
    public int disagree_protocol_exit;

    /// <summary>
    /// 开启安装权限申请
    /// </summary>
    public int is_open_install_permission;

    /// <summary>
    /// 进入提现页所需关卡
    /// </summary>
    public int withdraw_stage;

    /// <summary>
    /// 进入分享给好友功能所需到达的关卡
    /// </summary>
    public int full_video_step_stage;

    /// <summary>
    /// 兑换码功能开启
    /// </summary>
    public int reward_help;

    /// <summary>
    /// 预加载展示条件
    /// </summary>
    public int prestore_level;

    /// <summary>
    /// 审核服开关
    /// </summary>
    public int is_approve;

    /// <summary>
    /// 当前时间戳
    /// </summary>
    public long ts;

    /// <summary>
    /// 记录来自于哪个文件
    /// </summary>
    public string file_name;

    //全屏广告的配置
    public string full_ad_conf;

    public int[] pool_gold_ids;

    /// <summary>
    /// 全屏广告-结算页 普通奖励 控制（互斥）
    /// </summary>
    public FullAdDelayConfItem GetFullAdConfNormalReward()
    {
        // full_ad_conf must be JSON object text. A missing normal_reward key makes the indexer
        // return null, and indexing that null then throws.
        JObject json = JObject.Parse(full_ad_conf);
        FullAdDelayConfItem rewardFullAd = new FullAdDelayConfItem();
        // For {"normal_reward":{"max":3,"delay":5}} this yields max 3 and delay 5.
        rewardFullAd.max = json["normal_reward"]["max"].Value<int>();
        rewardFullAd.delay = json["normal_reward"]["delay"].Value<int>();
        return rewardFullAd;
    }
    /// <summary>
    /// 全屏广告-结算页 重新开始 控制 （前置条件）
    /// </summary>
    public FullAdRateConfItem GetFullAdConfRestart()
    {
        JObject json = JObject.Parse(full_ad_conf);
        FullAdRateConfItem rewardFullAd = new FullAdRateConfItem();
        // rate is read as a float and delay as an int; GetFullAdConfRestartOver reads the same
        // shape under its restart_over key.
        rewardFullAd.rate = json["restart"]["rate"].Value<float>();
        rewardFullAd.delay = json["restart"]["delay"].Value<int>();
        return rewardFullAd;
    }
    /// <summary>
    /// 全屏广告-成功通关后，点击 开心收下 控制 （前置条件）
    /// </summary>
    public FullAdRateConfItem GetFullAdConfRestartOver()
    {
        JObject json = JObject.Parse(full_ad_conf);
        FullAdRateConfItem rewardFullAd = new FullAdRateConfItem();
        rewardFullAd.rate = json["restart_over"]["rate"].Value<float>();
        rewardFullAd.delay = json["restart_over"]["delay"].Value<int>();
        return rewardFullAd;
    }

    //插屏广告配置
    /// <summary>
    /// 全屏广告
    /// 弹出位置
    /// online_RE_open：复活-打开时、online_RE_reward：复活-点击直接复活
    /// dailySignInUI_open：签到-打开时
    /// click_reset_button：点击“再来一局”打开时
    /// success_RE_open：成功通关复活-打开时、 success_RE_reward：成功通关复活-点击复活领取
    /// prompt_open :提示-打开时、prompt_reward： 提示-领取
    /// inster_RE_open:插屏-打开页面、 inster_RE_reward：插屏-领取
    /// </summary>
    public enum InsterAdPosType
    {
        /// <summary>
        /// Values are numbered from 0 in declaration order, so online_RE_open is 0 and
        /// inster_RE_reward is 9.
        /// </summary>
        online_RE_open,
        online_RE_reward,
        dailySignInUI_open,
        click_reset_button,
        success_RE_open,
        success_RE_reward,
        prompt_open,
        prompt_reward,
        inster_RE_open,
        inster_RE_reward
    }

    public string inster_ad_conf;
    public List<InsterAdConfItem> GetInsterAdConfData()
    {
        // inster_ad_conf must be an object whose data member is an array, and each element needs
        // id, delay and rate.
        JToken dataJson = JObject.Parse(inster_ad_conf)["data"];
        List<InsterAdConfItem> insterList = new List<InsterAdConfItem>();
        // For {"data":[{"id":2,"delay":10,"rate":0.3}]} the list holds one item with id 2, delay
        // 10 and rate 0.3. An empty array gives an empty list.
        foreach (var item in dataJson)
        {
            InsterAdConfItem insterAdConfItem = new InsterAdConfItem();
            insterAdConfItem.id = item["id"].Value<int>();
            insterAdConfItem.delay = item["delay"].Value<int>();
            insterAdConfItem.rate = item["rate"].Value<float>();
            insterList.Add(insterAdConfItem);
        }
        return insterList;
    }
    [SerializeField]
    public class InsterAdConf
    {
        /// <summary>
        /// Mirrors the {"data":[...]} shape for direct deserialization, while GetInsterAdConfData
        /// builds its list by hand.
        /// </summary>
        [JsonProperty]
        public InsterAdConfItem[] data;
    }
    [SerializeField]
    public class InsterAdConfItem
    {
        [JsonProperty]
        public int id;
        [JsonProperty]
        public float rate;
        [JsonProperty]
        public int delay;

    }

    /// <summary>
    /// Filled only by GetFullAdConfNormalReward.
    /// </summary>
    public class FullAdDelayConfItem
    {
        /// <summary>
        /// 生命当前关卡次数
        /// </summary>
        public int max;
        /// <summary>
        /// 结算页面全屏广告 延时 s
        /// </summary>
        public int delay;
    }
    /// <summary>
    /// Filled by both GetFullAdConfRestart and GetFullAdConfRestartOver.
    /// </summary>
    public class FullAdRateConfItem
    {
        /// <summary>
        /// 概率
        /// </summary>
        public float rate;
        /// <summary>
        /// 前置条件中多少时间不看视频 s
        /// </summary>
        public int delay;
    }
}
