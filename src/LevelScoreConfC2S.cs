using UnityEngine;

public class LevelScoreConfC2S : NetMessageC2S
{
    /// <summary>
    /// 获奖位置
    /// 1钱包节点结算;
    /// 2分享得钱等
    /// </summary>
    public string pos;
    /// <summary>
    /// level_id is an int, while pos is a string even for the numeric positions.
    /// </summary>
    public int level_id;
}
