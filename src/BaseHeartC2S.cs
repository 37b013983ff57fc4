/*
 * Request derived from NetMessageC2S that carries a position string and an integer target_id.
 */
using UnityEngine;

public class BaseHeartC2S : NetMessageC2S
{
    public string pos;
    public int target_id;
}
