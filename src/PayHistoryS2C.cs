/*
 * History row with a time, a name, a count, an amount, a description and an integer status.
 */
using UnityEngine;

public class PayHistoryS2C
{
    public long time;
    public string name;
    public long count;
    public float amount;
    public string desc;
    public int status;
}
