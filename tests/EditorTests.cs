/*
 * Drives the level editor end to end: each test starts the example host in editor mode on its own
 * copy of the build's Resources, then acts through mouse drags, button taps and typed text.
 * Results are checked through screen centres, texts and the saved JSON. A drag is built from a
 * start point plus an offset, so centres read before a step give both where to press and what to
 * expect after it. Two runs can share a PlayerPrefs folder, which carries a saved layout from one
 * process to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level editor (job 16) through the example host: `editor` scene, MapEditor's buttons and mouse drags.
    /// Level 1: part1's tile "1" pairs with part2's, part2's tile "2" with part3's.
    /// </summary>
    public class EditorTests
    {
        const string Model = "Canvas/Model";
        /// <summary>
        /// Ends in a slash, so appending a control's name gives its full path, as in Menu +
        /// "saveBtn".
        /// </summary>
        const string Menu = "Canvas/menuUI/";

        /// <summary>The editor on a fresh copy of the build's Data, so saves don't touch the build.</summary>
        static GameProcess Editor(string persistentPath = null)
        {
            // A new temp folder per call; GetFiles is not recursive, so only the top-level files
            // of Data/Resources are copied. The save test reads its JSON back from here through
            // DataPath.
            string data = GameProcess.TempDir();
            Directory.CreateDirectory(Path.Combine(data, "Resources"));
            foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data", "Resources")))
            {
                File.Copy(f, Path.Combine(data, "Resources", Path.GetFileName(f)));
            }
            // With no persistentPath, GameProcess picks a fresh folder, so PlayerPrefs start
            // empty; the same folder passed to two runs shares them.
            GameProcess editor = new GameProcess(editor: true, persistentPath: persistentPath, dataPath: data);
            editor.Do("wait 0.5");
            return editor;
        }

        static void Drag(GameProcess editor, (int x, int y) from, int dx, int dy, bool right = false)
        {
            // From (300, 500) with dx 20 and dy -10 this sends "drag 300 500 320 490"; dx and dy
            // of 0 press and release in place, which the tests use to select.
            editor.Do($"drag {from.x} {from.y} {from.x + dx} {from.y + dy}" + (right ? " right" : ""));
        }

        /// <summary>The parts directly under the model, in sibling order.</summary>
        static string[] Parts(GameProcess editor, string model = Model)
        {
            // Keeping paths with exactly two slashes leaves the children of a one-slash model
            // path: Canvas/Model/part1 gives part1, while Canvas/Model/part1/tile1 is dropped. A
            // model path with more slashes would not give its children.
            return editor.Show(model).Select(l => l.Split(' ')[0]).Where(p => p.Count(c => c == '/') == 2).Select(p => p.Substring(model.Length + 1)).ToArray();
        }

        [Fact]
        public void EditSaveAndReopenALevel()
        {
            // One PlayerPrefs folder for both runs below, so the second run sees what the first
            // saved.
            string prefs = GameProcess.TempDir();
            (int x, int y) part1, twin;
            using (GameProcess editor = Editor(prefs))
            {
                var c = editor.Centres(Model);
                twin = c[Model + "/part2/tile1"];
                // part1's tile lands 20 px from its twin and snaps onto it.
                (int x, int y) tile = c[Model + "/part1/tile1"];
                // Moving the part by the tile-to-twin offset plus 20 in x puts the tile 20 px
                // right of its twin. A tile at (300, 700) and a twin at (500, 600) give a drag of
                // (220, -100).
                Drag(editor, c[Model + "/part1"], twin.x - tile.x + 20, twin.y - tile.y);
                c = editor.Centres(Model);
                // The tile ends on the twin's centre, not 20 px off, so the drop snapped.
                Assert.Equal(twin, c[Model + "/part1/tile1"]);
                part1 = c[Model + "/part1"];
                // Renumber part3's tile: select it with the right button, type the number.
                Drag(editor, c[Model + "/part3/tile2"], 0, 0, right: true);
                // The zero-length right drag above selected the tile, so the number typed here
                // goes to it.
                editor.Do("type " + Menu + "numNameInputField 5");
                Assert.Equal("5", editor.Text(Model + "/part3/tile2/Text"));

                editor.Do("tap " + Menu + "saveBtn");
                Assert.Equal("保存成功", editor.Text("Canvas/SaveUI(Clone)/Text"));
                Assert.False(editor.Visible("Canvas/menuUI"));
                JObject saved = JObject.Parse(File.ReadAllText(Path.Combine(editor.DataPath, "Resources", "mapData-1.json")));
                // parts[2] is part3, and tiles[0] is its first tile, the one renumbered above.
                Assert.Equal("5", (string)saved["parts"][2]["tiles"][0]["numName"]);
                Assert.Contains("Cannot resolve destination host", editor.Log);
                editor.Do("wait 3.1");
                // After 3.1 s, SaveUI is gone and the menu with its save button is shown again.
                Assert.False(editor.Visible("Canvas/SaveUI(Clone)"));
                Assert.True(editor.Visible(Menu + "saveBtn"));
            }

            // Started again on an untouched Data: the layout saved in PlayerPrefs wins over the Resources one.
            using (GameProcess editor = Editor(prefs))
            {
                var c = editor.Centres(Model);
                // The Data copy is new and untouched, so this position and the number 5 can only
                // come from the saved PlayerPrefs.
                Assert.Equal(part1, c[Model + "/part1"]);
                Assert.Equal("5", editor.Text(Model + "/part3/tile2/Text"));

                editor.Do("tap " + Menu + "cleanCacheBtn");
                // Clearing the cache reloads level 1 as a new Model1(Clone), with part1 away from
                // the saved spot and the original number 2.
                c = editor.Centres("Canvas/Model1(Clone)");
                Assert.NotEqual(part1, c["Canvas/Model1(Clone)/part1"]);
                Assert.Equal("2", editor.Text("Canvas/Model1(Clone)/part3/tile2/Text"));
            }
        }

        [Fact]
        public void LeftButtonTakesAPartRightButtonATile()
        {
            using GameProcess editor = Editor();
            var c = editor.Centres(Model);
            (int x, int y) part = c[Model + "/part3"], tile = c[Model + "/part3/tile2"];

            // Pressed on the tile, the left button still drags the whole part.
            Drag(editor, tile, 0, -100);
            c = editor.Centres(Model);
            Assert.Equal((part.x, part.y - 100), c[Model + "/part3"]);
            // Pressed on the tile with the left button, the part and its tile both move the full
            // 100 px in y.
            Assert.Equal((tile.x, tile.y - 100), c[Model + "/part3/tile2"]);

            // The right button drags the tile alone.
            Drag(editor, c[Model + "/part3/tile2"], -80, 0, right: true);
            c = editor.Centres(Model);
            Assert.Equal((part.x, part.y - 100), c[Model + "/part3"]);
            // The part keeps its place and only the tile moves 80 px left.
            Assert.Equal((tile.x - 80, tile.y - 100), c[Model + "/part3/tile2"]);
        }

        [Fact]
        public void TilesSnapOnlyBetweenAHundredthAndAHalfApart()
        {
            using GameProcess editor = Editor();
            var c = editor.Centres(Model);
            (int x, int y) twin = c[Model + "/part2/tile1"], tile = c[Model + "/part1/tile1"];
            (int x, int y) Tile() => editor.Centres(Model)[Model + "/part1/tile1"];

            // 1 px (0.005 world): already joined, left where it is.
            Drag(editor, c[Model + "/part1"], twin.x - tile.x + 1, twin.y - tile.y);
            // Dropped 1 px right of the twin, the tile does not snap and stays one pixel off.
            Assert.Equal((twin.x + 1, twin.y), Tile());
            // 100 px (0.47 world): snaps.
            Drag(editor, editor.Centres(Model)[Model + "/part1"], -1, 100);
            // The next drag moves the part by (-1, 100): the -1 cancels the leftover pixel, so the
            // tile starts 100 px off its twin in y only, and it snaps back.
            Assert.Equal(twin, Tile());
            // 115 px (0.54 world): too far.
            Drag(editor, editor.Centres(Model)[Model + "/part1"], 0, 115);
            // At 115 px off in y the tile is past the snap range and stays there.
            Assert.Equal((twin.x, twin.y + 115), Tile());
        }

        [Fact]
        public void LayerNeverGoesBelowIndexOne()
        {
            using GameProcess editor = Editor();
            // A zero-length left drag selects part2, which sits at sibling index 1, after part1.
            Drag(editor, editor.Centres(Model)[Model + "/part2"], 0, 0);
            editor.Do("tap " + Menu + "downLayerBtn");
            // Down from index 1 changes nothing.
            Assert.Equal(new[] { "part1", "part2", "part3" }, Parts(editor));
            editor.Do("tap " + Menu + "upLayerBtn");
            // Up swaps part2 with part3, taking it to index 2; the next Down takes it back to 1.
            Assert.Equal(new[] { "part1", "part3", "part2" }, Parts(editor));
            editor.Do("tap " + Menu + "downLayerBtn");
            Assert.Equal(new[] { "part1", "part2", "part3" }, Parts(editor));
        }

        [Fact]
        public void LastAndNextStopAtTheFirstAndLastLevel()
        {
            using GameProcess editor = Editor();
            editor.Do("tap " + Menu + "lastBtn");
            // Last on the first level changes nothing: level 1's three parts are still under
            // Model.
            Assert.Equal(new[] { "part1", "part2", "part3" }, Parts(editor));

            for (int i = 0; i < 3; i++)
            {
                editor.Do("tap " + Menu + "nextBtn");
            }
            // Three taps on Next stop at Model3(Clone) with four parts, and no Model4 is ever
            // loaded.
            Assert.Equal(4, Parts(editor, "Canvas/Model3(Clone)").Length);
            Assert.DoesNotContain("Model4", editor.Log);

            editor.Do("tap " + Menu + "lastBtn");
            Assert.Equal(4, Parts(editor, "Canvas/Model2(Clone)").Length);
            editor.Do("type " + Menu + "levelInputField 1");
            // Typing a number into the level field loads that level directly.
            Assert.Equal(3, Parts(editor, "Canvas/Model1(Clone)").Length);
        }

        [Fact]
        public void HintJoinsEveryPairAndMoveCentresTheModel()
        {
            using GameProcess editor = Editor();
            editor.Do("tap " + Menu + "promptBtn");
            var c = editor.Centres(Model);
            Dictionary<string, (int x, int y)> tiles = c.Where(kv => kv.Key.Contains("/tile")).ToDictionary(kv => kv.Key, kv => kv.Value);
            // Level 1 has four tiles, two numbered 1 and two numbered 2, and each pair ends on one
            // shared centre.
            Assert.Equal(4, tiles.Count);
            foreach (string number in new[] { "tile1", "tile2" })
            {
                Assert.Single(tiles.Where(kv => kv.Key.EndsWith(number)).Select(kv => kv.Value).Distinct());
            }
            // The joined parts hang under one another.
            Assert.Single(Parts(editor));

            editor.Do("tap " + Menu + "moveBtn");
            c = editor.Centres(Model);
            var parts = c.Where(kv => !kv.Key.Contains("/tile")).Select(kv => kv.Value).ToList();
            // Each part is 200 px wide: the span's middle is the screen's (540, 960), though all lay above it.
            Assert.Equal(540, (parts.Min(p => p.x) + parts.Max(p => p.x)) / 2);
            Assert.Equal(960, (parts.Min(p => p.y) + parts.Max(p => p.y)) / 2);
            // After the move, the three parts are again listed as direct children of the model.
            Assert.Equal(new[] { "part1", "part2", "part3" }, Parts(editor));
        }
    }
}
