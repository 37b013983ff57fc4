/*
 * Request carrying diamond and score counts plus a two-dimensional integer grid.
 */
using UnityEngine;

public class CheckOverC2S : NetMessageC2S
{
    public int diamond;
    public int score;
    public int[,] had_targets;
}
