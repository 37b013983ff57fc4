/*
 * Result reply whose fields are all marked JsonProperty, so Newtonsoft binds each one by its own
 * field name.
 */
using Newtonsoft.Json;
using UnityEngine;

/// 是否恭喜您通关或胜利
public class CheckOverS2C
{
    [JsonProperty] public bool is_win;
    /// 4倍额外奖励
    [JsonProperty] public int ad_add_score;
    /// 通关的最大关卡id
    [JsonProperty] public int pass_max;
    /// 当前通关关卡
    [JsonProperty] public int crt_pass;
    /// 胜利时，玩家的信息
    [JsonProperty] public GameInfoS2C user_info;
}
