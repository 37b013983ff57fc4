/*
 * Reply with an integer reward and a nested LevelTaskInfoS2C object.
 */
using UnityEngine;

public class LevelTaskRewardS2C
{
    public int reward;
    public LevelTaskInfoS2C stage_task_info;
}
