/*
 * Converts between a level model's GameObject tree and the JSON described above. ToModel empties
 * the model and rebuilds it through AddParts, which makes each part a tagged image with a collider
 * via NewRect, adds its tiles and merge points, and then recurses into nested parts. FromModel
 * goes the other way: PartsOf walks the children recursively and records name, position and size
 * through RectOf for each part and tile. Only children that carry a Part or a Tile are written, so
 * other children, such as each tile's Text, are left out.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡数据(mapData-N.json)与模型互转。
/// {"parts":[{"name","siblingIndex","x","y","width","height",
///            "tiles":[{"name","numName","x","y","width","height"}],
///            "mergeEffects":[{"key","x","y"}],
///            "parts":[已合并到此部件下的部件]}]}
/// 坐标为相对父物体的本地坐标(画布单位)，数组顺序即层级顺序。
/// </summary>
public static class JSONTemplates
{
    public static void ToModel(JObject data, ref GameObject model)
    {
        // Children are destroyed from the last index down so the indices still to visit stay
        // valid, and DestroyImmediate removes them at once, before the new parts are added.
        for (int i = model.transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(model.transform.GetChild(i).gameObject);
        }
        model.tag = "Model";
        if (model.GetComponent<Model>() == null)
        {
            model.AddComponent<Model>();
        }
        AddParts(data, model.transform);
    }

    public static JObject FromModel(GameObject model)
    {
        return new JObject { ["parts"] = PartsOf(model.transform) };
    }

    static void AddParts(JObject data, Transform parent)
    {
        // A missing parts key yields no parts, which ends the recursion at leaf parts. Missing
        // numbers read as 0.
        foreach (JObject p in data.Value<JArray>("parts") ?? new JArray())
        {
            GameObject partObj = NewRect(p, parent, "part");
            Part part = partObj.AddComponent<Part>();
            part.siblingIndex = p.Value<int>("siblingIndex");
            // lockPartList starts empty and is not stored in the JSON.
            part.lockPartList = new List<Part>();
            JArray merges = p.Value<JArray>("mergeEffects");
            // With no mergeEffects key the array stays null, and PartsOf then omits the key too,
            // so its absence survives a round trip.
            if (merges != null)
            {
                part.mergeEffectPosArray = new Part.MergeEffectPos[merges.Count];
                for (int i = 0; i < merges.Count; i++)
                {
                    part.mergeEffectPosArray[i] = new Part.MergeEffectPos
                    {
                        key = merges[i].Value<string>("key"),
                        pos = new Vector3(merges[i].Value<float>("x"), merges[i].Value<float>("y"), 0)
                    };
                }
            }
            foreach (JObject t in p.Value<JArray>("tiles") ?? new JArray())
            {
                GameObject tileObj = NewRect(t, partObj.transform, "Tile");
                Tile tile = tileObj.AddComponent<Tile>();
                tile.numName = t.Value<string>("numName");
                GameObject textObj = new GameObject("Text");
                // The Text child is sized to cover the whole tile and shares its layer.
                textObj.AddComponent<RectTransform>().sizeDelta = tileObj.GetComponent<RectTransform>().sizeDelta;
                textObj.transform.SetParent(tileObj.transform, false);
                textObj.layer = tileObj.layer;
                textObj.AddComponent<Text>();
                tile.ShowNumName();
            }
            AddParts(p, partObj.transform);
        }
    }

    static GameObject NewRect(JObject o, Transform parent, string tag)
    {
        // A missing name falls back to the tag, so unnamed parts are called part and unnamed tiles
        // Tile.
        GameObject go = new GameObject(o.Value<string>("name") ?? tag);
        RectTransform rt = go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        // Setting the tag requires part and Tile to be defined as tags in the project.
        go.tag = tag;
        go.layer = parent.gameObject.layer;
        rt.sizeDelta = new Vector2(o.Value<float>("width"), o.Value<float>("height"));
        rt.localPosition = new Vector3(o.Value<float>("x"), o.Value<float>("y"), 0);
        go.AddComponent<Image>();
        // The collider takes the rect's size, so a 120 by 80 tile gets a 120 by 80 box.
        go.AddComponent<BoxCollider2D>().size = rt.sizeDelta;
        return go;
    }

    static JObject RectOf(Transform t)
    {
        RectTransform rt = (RectTransform)t;
        return new JObject
        {
            ["name"] = t.name,
            ["x"] = rt.localPosition.x,
            ["y"] = rt.localPosition.y,
            ["width"] = rt.sizeDelta.x,
            ["height"] = rt.sizeDelta.y
        };
    }

    static JArray PartsOf(Transform parent)
    {
        JArray parts = new JArray();
        // Enumerating a Transform visits children in sibling order, so the array order is the
        // hierarchy order that AddParts recreates.
        foreach (Transform child in parent)
        {
            Part part = child.GetComponent<Part>();
            if (part == null)
            {
                continue;
            }
            JObject p = RectOf(child);
            p["siblingIndex"] = part.siblingIndex;
            JArray tiles = new JArray();
            foreach (Transform c in child)
            {
                Tile tile = c.GetComponent<Tile>();
                if (tile != null)
                {
                    JObject t = RectOf(c);
                    t["numName"] = tile.numName;
                    tiles.Add(t);
                }
            }
            p["tiles"] = tiles;
            if (part.mergeEffectPosArray != null)
            {
                JArray merges = new JArray();
                foreach (Part.MergeEffectPos m in part.mergeEffectPosArray)
                {
                    // z is dropped, so a point at (12, -5, 3) is written as x 12 and y -5 and is
                    // read back as (12, -5, 0).
                    merges.Add(new JObject { ["key"] = m.key, ["x"] = m.pos.x, ["y"] = m.pos.y });
                }
                p["mergeEffects"] = merges;
            }
            // The recursion records parts nested under this part, and a part with none gets an
            // empty parts array.
            p["parts"] = PartsOf(child);
            parts.Add(p);
        }
        return parts;
    }
}
