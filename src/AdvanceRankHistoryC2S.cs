/*
 * Paged request derived from NetMessageC2S that carries only a page number.
 */
using UnityEngine;

public class AdvanceRankHistoryC2S : NetMessageC2S
{
    public int page;
}
