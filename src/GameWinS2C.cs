/*
 * Reply carrying a gold integer, a position string and an ad count.
 */
using UnityEngine;

public class GameWinS2C
{
    public int gold;
    public string pos;
    public int ad_count;
}
