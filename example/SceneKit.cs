/*
 * Builds UI GameObjects in code for scenes and prefabs, and gives each image a blank texture
 * sprite. Img, Label, Btn, Canvas and Model all create their object through Node, so each gets a
 * RectTransform sized w by h and, when it has a parent, takes that parent's layer. Camera and
 * Canvas both scale by CanvasScale, so the camera's view height matches the canvas's scaled
 * height.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the host's scenes and prefabs: UI objects with blank placeholder art.
/// </summary>
public static class SceneKit
{
    /// <summary>One canvas unit is one screen pixel: the canvas scale the game's suction and Constant.PIXELRATE assume.</summary>
    public const float CanvasScale = Constant.PIXELRATE * 0.01f;

    public static Sprite Blank(int w = 64, int h = 64) => Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));

    public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
    {
        var go = new GameObject(name);
        var rt = go.AddComponent<RectTransform>();
        rt.sizeDelta = new Vector2(w, h);
        // With no parent, the object stays at the scene root and keeps the default layer 0.
        if (parent != null)
        {
            // Parenting with worldPositionStays false and setting localPosition afterwards makes x
            // and y offsets from the parent rather than world coordinates.
            go.transform.SetParent(parent, false);
            go.layer = parent.gameObject.layer;
        }
        rt.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    public static T Node<T>(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100) where T : Component =>
        Node(name, parent, x, y, w, h).AddComponent<T>();

    public static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        Image img = Node<Image>(name, parent, x, y, w, h);
        // The texture takes the truncated size, so a 100.7 by 50.2 image gets a 100 by 50 sprite.
        img.sprite = Blank((int)w, (int)h);
        return img;
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        Text t = Node<Text>(name, parent, x, y, 300, 60);
        t.text = text;
        return t;
    }

    /// <summary>A button with its image; `wire` is the listener a scene would assign in the editor.</summary>
    public static Button Btn(string name, Transform parent, float x = 0, float y = 0, Action wire = null)
    {
        Image img = Img(name, parent, x, y, 160, 80);
        Button b = img.gameObject.AddComponent<Button>();
        if (wire != null)
        {
            // wire is wrapped in a lambda because onClick takes a UnityAction, which is a
            // different delegate type from Action.
            b.onClick.AddListener(() => wire());
        }
        return b;
    }

    public static Sprite[] Sprites(int n)
    {
        var a = new Sprite[n];
        // An n of zero returns an empty array, and each entry gets its own 64 by 64 texture.
        for (int i = 0; i < n; i++)
        {
            a[i] = Blank();
        }
        return a;
    }

    public static GameObject Camera()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 0, -10);
        // Orthographic size is half the view height, so a 1920-pixel-high screen gives 960 times
        // CanvasScale, which matches the canvas's 1920 height scaled by CanvasScale.
        cam.AddComponent<Camera>().orthographicSize = Screen.height * 0.5f * CanvasScale;
        return cam;
    }

    public static GameObject Canvas()
    {
        GameObject canvas = Node("Canvas", null, 0, 0, Screen.width, Screen.height);
        canvas.layer = LayerMask.NameToLayer("UI");
        canvas.AddComponent<Canvas>();
        canvas.transform.localScale = Vector3.one * CanvasScale;
        return canvas;
    }

    /// <summary>A blank model: what Prefabs/ModelPrefab and Prefabs/Level/Model&lt;n&gt; hold before JSONTemplates fills them.</summary>
    public static GameObject Model(string name)
    {
        GameObject model = Node(name, null, 0, 0, Screen.width, Screen.height);
        model.tag = "Model";
        model.layer = LayerMask.NameToLayer("UI");
        model.AddComponent<Model>();
        return model;
    }
}
