/*
 * Request derived from NetMessageC2S that carries an id and a stage.
 */
using UnityEngine;

public class GameWinC2S : NetMessageC2S
{
    public int id;
    public int stage;
}
