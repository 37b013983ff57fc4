/*
 * Request derived from NetMessageC2S that carries only a starting stage number.
 */
using UnityEngine;

public class LevelListC2S : NetMessageC2S
{
    /// <summary>开始关卡ID</summary>
    public int start_stage;
}
