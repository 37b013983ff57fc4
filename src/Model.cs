/*
 * Gathers world-space merge effect positions across its parts. Each part entry whose key matches
 * has its local offset turned into a world point through that part's transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Model : MonoBehaviour
{
    private int tileNum = 0;
    public Part[] partArray;

    /// <summary>
    /// Parts with a null entry array are skipped, and when nothing matches the method returns an
    /// empty list.
    /// </summary>
    public List<Vector3> CheckMergeEffectPos(string key)
    {
        List<Vector3> positions = new List<Vector3>();
        foreach (var part in partArray)
        {
            if (part.mergeEffectPosArray != null)
            {
                foreach (var pos in part.mergeEffectPosArray)
                {
                    if (pos.key.Equals(key))
                    {
                        positions.Add(part.GetMergeEffectPosition(pos.pos));
                    }
                }
            }
        }
        return positions;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
