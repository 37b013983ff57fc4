/*
 * Reply body with two integers, add_pool_gold and pool_gold.
 */
using UnityEngine;

public class BaseHeartS2C
{
    public int add_pool_gold;
    public int pool_gold;
}
