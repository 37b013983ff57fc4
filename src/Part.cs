using System.Collections.Generic;
using UnityEngine;

public class Part : MonoBehaviour
{
    public class MergeEffectPos
    {
        public string key = "";
        public Vector3 pos;
    }

    public List<Part> lockPartList;
    public int siblingIndex;
    public MergeEffectPos[] mergeEffectPosArray;

    /// <summary>
    /// Maps a local offset to world space, applying position, rotation and scale. For an unrotated
    /// part at (1,0,0) with scale 2, local (1,0,0) gives (3,0,0).
    /// </summary>
    public Vector3 GetMergeEffectPosition(Vector3 v3)
    {
        return transform.TransformPoint(v3);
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
