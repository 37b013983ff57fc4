/*
 * Request derived from NetMessageC2S that carries a type string and a position string.
 */
using UnityEngine;

public class ConditionUpdateC2S : NetMessageC2S
{
    public string type;
    public string pos;
}
