using UnityEngine;

public class ItemInfoC2S : NetMessageC2S
{
    /// <summary>
    /// 获取哪个背包的作用记录
    /// </summary>
    public enum InfoMode
    {
        gold,
        ad
    }
    public int mode;
    /// <summary>
    /// 作用的配置
    /// </summary>
    public string item_name;
}
