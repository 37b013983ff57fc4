/*
 * Paged request derived from NetMessageC2S that carries only a page number.
 */
using UnityEngine;

/// 金币获取记录
public class GoldHistoryC2S : NetMessageC2S
{
    public int page;
}
