/*
 * Type with no members, usable as the T of NetMessageS2C when no data comes back.
 */
using UnityEngine;

public class EmptyMsg
{

}
