/*
 * Reply body with a single integer score.
 */
using UnityEngine;

public class LevelScoreConfS2C
{
    public int score;
}
