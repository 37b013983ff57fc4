/*
 * Holds a label and a partner tile, reports the world-space distance to that partner and writes
 * the label into a child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tile : MonoBehaviour
{
    public string numName = "";
    public Tile twinsTile;

    public float GetTwinsTileDistance()
    {
        return (transform.position - twinsTile.transform.position).magnitude;
    }

    public void ShowNumName()
    {
        transform.GetComponentInChildren<Text>().text = numName;
    }
}
