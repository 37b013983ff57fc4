/*
 * Request derived from NetMessageC2S that carries only a position string.
 */
using UnityEngine;

public class AddScoreC2S : NetMessageC2S
{
    public string pos;
}
