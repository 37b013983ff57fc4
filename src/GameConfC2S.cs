/*
 * Request carrying a channel string and an integer version code.
 */
using UnityEngine;

public class GameConfC2S : NetMessageC2S
{
    public string channel;
    public int version_code;
}
