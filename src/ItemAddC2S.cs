using UnityEngine;

public class ItemAddC2S : NetMessageC2S
{
    /// <summary>
    /// 背包类型：1道具背包
    /// </summary>
    public enum ItemAddMode
    {
        gold, //1金币背包
        ad
    }
    public int mode;
    /// <summary>
    /// 通关下一关游戏会动态配置
    /// </summary>
    public string item_name;
}
