/*
 * Runs the game headless: it sets paths and culture, connects the Android bridge, registers
 * prefabs and both scenes, loads one scene and runs its first frame. It then reads commands from
 * standard input, one per line. Run dispatches each command to a helper that finds objects by path
 * from a root. The helper acts on a button, toggle, input field or scroll view, or moves the
 * mouse, and then advances frames through Player.Frame. Show and ShowTree print the active
 * hierarchy as paths with text, rotation and collider positions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AndroidApp;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Unity player for Android: it embeds the game with the Android app stand-in, builds the
/// scene, runs frames of 1/60 s and takes typed commands, one a line, on standard input (see README).
/// `dotnet run --project example` starts scene OneScene; the argument `editor` starts the level editor.
/// PUZZLE_DATA_PATH and PUZZLE_PERSISTENT_PATH point Application.dataPath and persistentDataPath elsewhere.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The invariant culture keeps float parsing and number printing the same on every machine,
        // for example "0.5", never "0,5".
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.dataPath = Environment.GetEnvironmentVariable("PUZZLE_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data");
        Application.persistentDataPath = Environment.GetEnvironmentVariable("PUZZLE_PERSISTENT_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");

        // start is taken once. The bridge's clock is start plus Time.time, so it advances with
        // played frames, not with wall time.
        DateTime start = DateTime.Now;
        var app = new UnityBridge(UnityBridge.SettingsPath(Path.Combine(AppContext.BaseDirectory, "app-settings.json")),
            Path.Combine(AppContext.BaseDirectory, "bundles"), () => start.AddSeconds(Time.time), Player.UnitySendMessage, Player.SetFocusLater);
        // Calls the game makes on AndroidJavaClass under Constant.ANDROIDCLASS are routed to the
        // bridge's CallStatic.
        AndroidJavaClass.Register(Constant.ANDROIDCLASS, app.CallStatic);

        // The level count is the number of mapData-*.json files in Data/Resources.
        // Directory.GetFiles throws if that folder does not exist.
        int levels = Directory.GetFiles(Path.Combine(Application.dataPath, "Resources"), "mapData-*.json").Length;
        GameScene.RegisterPrefabs(levels);
        Player.RegisterScene(GameScene.Name, GameScene.Build);
        Player.RegisterScene(EditorScene.Name, EditorScene.Build);
        Player.LoadScene(args.Contains("editor") ? EditorScene.Name : GameScene.Name);
        // The player's first frame (Start runs) comes at launch; later frames run inside commands.
        Player.Frame();

        string line;
        // The loop ends on end of input, on a "quit" line, or when the game requests quit between
        // commands.
        while (!Player.QuitRequested && (line = Console.In.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
            {
                break;
            }
            try
            {
                Run(line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + " (" + e.Message + ")");
            }
            catch (Exception e)
            {
                // As in Unity, an exception in a handler is logged and the player goes on.
                Debug.LogException(e);
            }
            // Flushing after each command lets a process reading through a pipe see every reply
            // before it sends the next command.
            Console.Out.Flush();
        }
        if (Player.QuitRequested)
        {
            Console.WriteLine("quit");
        }
        return 0;
    }

    public static void Run(string line)
    {
        // RemoveEmptyEntries tolerates repeated spaces, but "type" then rejoins its text with
        // single spaces.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        switch (w[0])
        {
            case "tap":
                Tap(w[1]);
                break;
            case "drag":
                // The fifth argument selects mouse button 1 when it is "right"; any other value or
                // none gives button 0.
                Drag(Float(w[1]), Float(w[2]), Float(w[3]), Float(w[4]), w.Length > 5 && w[5] == "right" ? 1 : 0);
                break;
            case "type":
                Type(w[1], string.Join(" ", w.Skip(2)));
                break;
            case "key":
                // Keys other than escape press nothing, but a frame still runs.
                if (w[1] == "escape")
                {
                    Input.PressKey(KeyCode.Escape);
                }
                Player.Frame();
                break;
            case "wait":
                Wait(Float(w[1]));
                break;
            case "show":
                Show(w.Length > 1 ? w[1] : null);
                break;
            default:
                Console.WriteLine("? " + line);
                break;
        }
    }

    private static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// The frame count is seconds × 60, rounded. "wait 0.5" runs 30 frames and "wait 0.005" runs
    /// none. It stops early once quit is requested.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60) && !Player.QuitRequested; i++)
        {
            Player.Frame();
        }
    }

    /// <summary>The active object at a path from a scene root, e.g. Canvas/GameMenu/settingBtn.</summary>
    public static GameObject Find(string path)
    {
        // The path splits only at the first slash. The first part must name a root, and the
        // remainder goes to Transform.Find. If several roots share the name, the first whose
        // target is active in the hierarchy wins.
        string[] parts = path.Split(new[] { '/' }, 2);
        foreach (GameObject root in Player.AllObjects(true).Where(g => g.transform.parent == null && g.name == parts[0]))
        {
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null && t.gameObject.activeInHierarchy)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A button takes precedence over a toggle. A disabled or non-interactable control only prints
    /// a message, but one frame runs either way.
    /// </summary>
    private static void Tap(string path)
    {
        GameObject go = Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        Toggle toggle = go == null ? null : go.GetComponent<Toggle>();
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        else if (toggle != null && toggle.enabled && toggle.interactable)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Console.WriteLine("tap: no active button at " + path);
        }
        Player.Frame();
    }

    private static void Type(string path, string text)
    {
        GameObject go = Find(path);
        InputField field = go == null ? null : go.GetComponent<InputField>();
        if (field == null)
        {
            Console.WriteLine("type: no active input field at " + path);
            return;
        }
        // The text is set before onEndEdit is invoked with the same value. A missing field returns
        // without running a frame.
        field.text = text;
        field.onEndEdit.Invoke(text);
        Player.Frame();
    }

    /// <summary>A drag over a scroll view scrolls it; anywhere else it is a mouse press, move and release.</summary>
    private static void Drag(float x1, float y1, float x2, float y2, int button)
    {
        var start = new Vector2(x1, y1);
        // Scroll views are searched from the end of the object list, so the last active one whose
        // rectangle contains the start point is used.
        ScrollRect scroll = Player.AllObjects(true).Reverse().Select(g => g.GetComponent<ScrollRect>())
            .FirstOrDefault(s => s != null && s.isActiveAndEnabled && Hit.Contains(s.transform as RectTransform, start));
        if (scroll != null)
        {
            // Only the vertical distance y2 - y1 is scrolled. Each end-drag handler then receives
            // the end point.
            scroll.Scroll(y2 - y1);
            foreach (IEndDragHandler h in scroll.gameObject.GetComponents<IEndDragHandler>())
            {
                h.OnEndDrag(new PointerEventData { position = new Vector2(x2, y2) });
            }
            Player.Frame();
            return;
        }
        // A plain drag takes 12 frames: press, ten evenly spaced moves and release. Dragging from
        // 0,0 to 100,50 passes through 10,5, 20,10 and on to 100,50.
        const int steps = 10;
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.PressMouse(button);
        Player.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0);
            Player.Frame();
        }
        Input.ReleaseMouse(button);
        Player.Frame();
    }

    /// <summary>Each active object under the path: its path, its text, its tilt when rotated, and a collider's screen centre.</summary>
    public static void Show(string path)
    {
        // Without a path, every root object is listed.
        GameObject[] tops = path == null
            ? Player.AllObjects(true).Where(g => g.transform.parent == null).ToArray()
            : new[] { Find(path) }.Where(g => g != null).ToArray();
        if (tops.Length == 0)
        {
            Console.WriteLine("show: nothing active at " + path);
        }
        foreach (GameObject top in tops)
        {
            // The prefix restores the path's parents. "Canvas/GameMenu/settingBtn" prints as
            // "Canvas/GameMenu/" plus the object's name.
            string prefix = path == null || !path.Contains('/') ? "" : path.Substring(0, path.LastIndexOf('/') + 1);
            ShowTree(top, prefix + top.name);
        }
    }

    /// <summary>
    /// Each object's line lists its path, then its text with newlines escaped so every object stays
    /// on one line, then any rotation and collider position.
    /// </summary>
    private static void ShowTree(GameObject go, string path)
    {
        string line = path;
        Text text = go.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        }
        float angle = go.transform.localEulerAngles.z;
        // z lies in 0 to 360 and is printed signed. 350 shows as ∠-10, while 359.6 rounds to 360
        // and prints nothing.
        if (Math.Round(angle) % 360 != 0)
        {
            line += " ∠" + Math.Round(angle > 180 ? angle - 360 : angle);
        }
        Collider2D col = go.GetComponent<Collider2D>();
        if (col != null && col.enabled)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(col.center);
            line += " @" + Math.Round(s.x) + "," + Math.Round(s.y);
        }
        Console.WriteLine(line);
        foreach (Transform child in go.transform)
        {
            // Only children active in themselves are visited, so an inactive object hides its
            // whole subtree.
            if (child.gameObject.activeSelf)
            {
                ShowTree(child.gameObject, path + "/" + child.name);
            }
        }
    }
}
