/*
 * Request derived from NetMessageC2S that carries a single stage integer.
 */
using UnityEngine;
public class LevelTaskRewardC2S : NetMessageC2S
{
    public int stage;   //领取关卡任务的关卡ID
}
