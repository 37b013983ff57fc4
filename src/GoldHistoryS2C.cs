/*
 * One history row: a long time value, a name and a long count.
 */
using UnityEngine;

/// 金币获取记录
public class GoldHistoryS2C
{
    public long time;
    public string name;
    public long count;
}
