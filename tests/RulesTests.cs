/*
 * Checks game rules that need no scene: DataManager tables and level rows, EventBus delivery,
 * NativeAsyncApi reply dispatch, Constant's formatting and reward helpers, configuration and reply
 * parsing, DailySignInUI.GetDate and the JSONTemplates model round trip. DataManager and EventBus
 * hold shared state, so those tests clear it or remove their listeners in finally, leaving no
 * trace for other tests. Shipped resource files are read from src/Resources, found by walking up
 * from the test binary directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the game's own code that need no scene: tables, events, host replies, converters,
    /// configuration parsing, sign-in day and the level layout round trip.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// Climbs one parent at a time until src/Resources exists; reaching the filesystem root
        /// leaves dir null and fails the assert rather than throwing later.
        /// </summary>
        static string RepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            {
                dir = dir.Parent;
            }
            Assert.NotNull(dir);
            return dir.FullName;
        }

        static string ResourceText(string file)
        {
            return File.ReadAllText(Path.Combine(RepoRoot(), "src", "Resources", file));
        }

        [Fact]
        public void ErrorTableIsReadBackByCode()
        {
            // The tables are static, so clearing before and after keeps other tests' rows out.
            DataManager.Clear();
            try
            {
                // The shipped table: "\r\n" line ends and a last line ending in "\r" alone.
                DataManager.LoadString(ResourceText("errorData.txt"), "errorData");

                // Codes are looked up as strings, matching the first column of the tab-separated
                // rows.
                Assert.Equal("金币不足", DataManager.GetErrorData("1002"));
                Assert.Equal("未知错误", DataManager.GetErrorData("9999"));
                // An unknown code gives the header row's text column.
                Assert.Equal("text", DataManager.GetErrorData("424242"));

                // Loading under the same name replaces the earlier table.
                DataManager.LoadString("code\tname\ttext\r\n7\tX\t新的\r", "errorData");
                // 1002 now falls back to "text", showing the earlier rows are gone and not merged.
                Assert.Equal("新的", DataManager.GetErrorData("7"));
                Assert.Equal("text", DataManager.GetErrorData("1002"));
            }
            finally
            {
                DataManager.Clear();
            }
        }

        [Fact]
        public void LevelGettersReadTheLevelRows()
        {
            DataManager.Clear();
            try
            {
                // Getters take zero-based positions in this list, not the server ids.
                DataManager.LevelJoList.Add(new LevelListS2C.StagesItem { id = 101, name = "第一关", res_name = "Model1", res_path = "level1", suction = 30 });
                DataManager.LevelJoList.Add(new LevelListS2C.StagesItem { id = 205, name = "第二关", res_name = "Model12", res_path = "level2", suction = 45 });

                Assert.Equal(45, DataManager.GetSuction(1));
                Assert.Equal("level1", DataManager.GetABName(0));
                Assert.Equal(205, DataManager.GetLevelServerID(1));
                Assert.Equal(1, DataManager.GetLevelID(0));
                // The expected values follow the number ending res_name ("Model12" gives 12), not
                // id 205.
                Assert.Equal(12, DataManager.GetLevelID(1));
                // Past the end is clamped to the last level.
                Assert.Equal(12, DataManager.GetLevelID(5));
                Assert.Equal("第二关", DataManager.GetLevelName(1));
                // The maximum is the row count, here 2.
                Assert.Equal(2, DataManager.GetLevelMax());
            }
            finally
            {
                DataManager.Clear();
            }
        }

        [Fact]
        public void EventBusDeliversDropsAndReplacesListeners()
        {
            // The bus is a shared singleton, so event names carry the test class prefix to avoid
            // clashing with other listeners.
            EventBus bus = EventBus.GetInstance();
            string many = "RulesTests.many", once = "RulesTests.once", only = "RulesTests.only";
            try
            {
                List<string> heard = new List<string>();
                bus.AddListener(many, x => heard.Add("a" + x));
                bus.AddListener(many, x => heard.Add("b" + x));
                bus.AddListener(once, x => heard.Add("other" + x));
                bus.Emit(many, 1);
                bus.Emit(many, 2);
                // Each emit reaches the listeners in the order they were added.
                Assert.Equal(new[] { "a1", "b1", "a2", "b2" }, heard);

                heard.Clear();
                bus.EmitOnce(once, 3);
                bus.EmitOnce(once, 4);
                bus.Emit(once, 5);
                // After the first EmitOnce the listener no longer hears a later EmitOnce or Emit
                // on that name.
                Assert.Equal(new[] { "other3" }, heard);

                heard.Clear();
                bus.AddListener(only, x => heard.Add("first"));
                bus.AddListener(only, x => heard.Add("second"));
                bus.AddOnlyListener(only, x => heard.Add("only" + x));
                bus.Emit(only, 6);
                // AddOnlyListener replaces both earlier listeners instead of joining them.
                Assert.Equal(new[] { "only6" }, heard);

                // A listener that removes itself while the event is emitted: the next one still hears it.
                heard.Clear();
                Action<object> self = null;
                // self is declared null first so the lambda can refer to itself when removing
                // itself.
                self = x => { heard.Add("self" + x); bus.RemoveListener(many, self); };
                // Clears the two listeners added to many at the start.
                bus.RemoveAllListener(many);
                bus.AddListener(many, self);
                bus.AddListener(many, x => heard.Add("next" + x));
                bus.Emit(many, 7);
                bus.Emit(many, 8);
                // self heard 7 and was removed; next still heard 7, so removing during an emit
                // does not skip the following listener.
                Assert.Equal(new[] { "self7", "next7", "next8" }, heard);
            }
            finally
            {
                bus.RemoveAllListener(many);
                bus.RemoveAllListener(once);
                bus.RemoveAllListener(only);
            }
        }

        /// <summary>
        /// Builds a host reply as JSON: the handler key, an error string and the data object.
        /// </summary>
        static string Reply(string handler, string error, JObject data)
        {
            return new JObject { ["handler"] = handler, ["error"] = error, ["data"] = data }.ToString();
        }

        [Fact]
        public void HostRepliesReachTheirHandlers()
        {
            NativeAsyncApi api = NativeAsyncApi.Instance;
            IsShowClickEcpmButtonCBData got = null;
            string failed = null;
            Action<IsShowClickEcpmButtonCBData> ok = r => got = r;
            Action<string> fail = e => failed = e;

            // Code 0: the success callback gets the data as T; the handler is then dropped.
            string key = api.AddMessageHandler(ok, fail);
            // The key returned by AddMessageHandler routes this reply back to ok and fail.
            api.OnMessageReceives(Reply(key, null, new JObject { ["code"] = 0, ["isShow"] = true }));
            Assert.True(got.isShow);
            Assert.Null(failed);
            // A second reply to the same key throws because its handler was dropped.
            Assert.Throws<Exception>(() => api.OnMessageReceives(Reply(key, null, new JObject { ["code"] = 0 })));

            // A code other than 0: the fail callback gets msg.
            got = null;
            key = api.AddMessageHandler(ok, fail);
            api.OnMessageReceives(Reply(key, null, new JObject { ["code"] = 1002, ["msg"] = "金币不足" }));
            Assert.Null(got);
            Assert.Equal("金币不足", failed);

            // An error string: the fail callback gets it.
            failed = null;
            key = api.AddMessageHandler(ok, fail);
            // An error with null data goes to fail without reading data.
            api.OnMessageReceives(Reply(key, "网络错误", null));
            Assert.Null(got);
            Assert.Equal("网络错误", failed);

            // A key with no handler throws.
            Assert.Throws<Exception>(() => api.OnMessageReceives(Reply("RulesTests-no-such-key", null, new JObject())));
        }

        [Fact]
        public void ConvertToKMGScalesByThousands()
        {
            // Below 1000 the number is unchanged; 1234 becomes 1.23K with two decimals, and
            // 2500000 becomes 2.5M with the trailing zero dropped.
            Assert.Equal("999", Constant.ConvertToKMG(999));
            Assert.Equal("1.23K", Constant.ConvertToKMG(1234));
            Assert.Equal("2.5M", Constant.ConvertToKMG(2500000));
        }

        [Fact]
        public void FormatTimeDropsEmptyHours()
        {
            // 3725 seconds is 1 h 2 min 5 s, so hours appear unpadded; with no whole hour, 125
            // gives only minutes and seconds.
            Assert.Equal("1:02:05", Constant.FormatTime(3725));
            Assert.Equal("02:05", Constant.FormatTime(125));
            Assert.Equal("00:07", Constant.FormatTime(7));
        }

        [Fact]
        public void ToFixedFloorFloorsToTheDigitsAsked()
        {
            // The value is floored, not rounded: 2.999 gives 2.99 where rounding would give 3.00,
            // and 1.25 gives 1.2.
            Assert.Equal("2.99", Constant.ToFixedFloor(2.999f, 2));
            Assert.Equal("1.2", Constant.ToFixedFloor(1.25f, 1));
        }

        [Fact]
        public void IntToBoolIsTrueOnlyForOne()
        {
            Assert.False(Constant.IntToBool(0));
            Assert.True(Constant.IntToBool(1));
            Assert.False(Constant.IntToBool(2));
        }

        [Fact]
        public void GetRewardTypeReadsTheRewardKeys()
        {
            // diamond wins over gold when both keys appear; pay_ticket maps to pay_sign, and
            // item_type is read directly or from under reward.
            Assert.Equal(Constant.RewardType.diamond, Constant.GetRewardType(JObject.Parse("{\"gold\":2,\"diamond\":1}")));
            Assert.Equal(Constant.RewardType.pay_sign, Constant.GetRewardType(JObject.Parse("{\"gold\":2,\"pay_ticket\":1}")));
            Assert.Equal(Constant.RewardType.gold, Constant.GetRewardType(JObject.Parse("{\"gold\":2}")));
            Assert.Equal(Constant.RewardType.iphone, Constant.GetRewardType(JObject.Parse("{\"item_type\":\"iphone\",\"num\":1}")));
            Assert.Equal(Constant.RewardType.help, Constant.GetRewardType(JObject.Parse("{\"reward\":{\"item_type\":\"help\"}}")));
        }

        [Fact]
        public void AdConfsAreParsedWithTheirRates()
        {
            // The ad configuration arrives as a JSON string and is parsed when the getter runs.
            GameConfS2C conf = new GameConfS2C
            {
                inster_ad_conf = "{\"data\":[{\"id\":1,\"delay\":500,\"rate\":0.3},{\"id\":4,\"delay\":0,\"rate\":1}]}"
            };
            List<GameConfS2C.InsterAdConfItem> items = conf.GetInsterAdConfData();

            Assert.Equal(2, items.Count);
            Assert.Equal(1, items[0].id);
            Assert.Equal(500, items[0].delay);
            // Rates parse as floats, so 0.3 compares equal to 0.3f.
            Assert.Equal(0.3f, items[0].rate);
            Assert.Equal(4, items[1].id);
            Assert.Equal(1f, items[1].rate);

            // The full-screen ad rates are probabilities too.
            conf.full_ad_conf = "{\"restart\":{\"rate\":0.3,\"delay\":5},\"restart_over\":{\"rate\":0.6,\"delay\":0}}";
            Assert.Equal(0.3f, conf.GetFullAdConfRestart().rate);
            Assert.Equal(0.6f, conf.GetFullAdConfRestartOver().rate);
        }

        [Fact]
        public void PayListRepliesAndRankCopiesKeepEveryField()
        {
            // Both fields of each list item must survive deserialisation.
            PayListS2C pay = Newtonsoft.Json.JsonConvert.DeserializeObject<PayListS2C>(
                "{\"list\":[{\"id\":1,\"gold\":3000,\"amount\":0.3,\"desc\":\"a\"},{\"id\":2,\"gold\":10000,\"amount\":1,\"desc\":\"b\"}],\"day_times\":1}");
            Assert.Equal(2, pay.list.Length);
            Assert.Equal(10000, pay.list[1].gold);
            Assert.Equal("b", pay.list[1].desc);

            RankAdvanceInfoS2C.Item rank = new RankAdvanceInfoS2C.Item { uid = 7, rank = "3", score = 120 };
            // The copy keeps score as well as the other fields.
            Assert.Equal(120, rank.Copy().score);
        }

        /// <summary>
        /// Seven days, the first signedDays marked signed, with 3 ads a day and adsLeft remaining.
        /// </summary>
        static DailySigninInfoS2C Week(int adsLeft, int signedDays)
        {
            DailySigninInfoS2C.SignItem[] list = new DailySigninInfoS2C.SignItem[7];
            for (int i = 0; i < 7; i++)
            {
                list[i] = new DailySigninInfoS2C.SignItem { day = i + 1, status = i < signedDays };
            }
            return new DailySigninInfoS2C { ad_count = 3, remainder_ad_count = adsLeft, sign_list = list };
        }

        [Fact]
        public void SignInDateFollowsTheWeekAndAdsLeft()
        {
            // Two days signed with ads left gives day 3; with none left, day 2 again; all seven
            // signed stays at day 7.
            Assert.Equal(3, DailySignInUI.GetDate(Week(2, 2)));
            Assert.Equal(2, DailySignInUI.GetDate(Week(0, 2)));
            Assert.Equal(7, DailySignInUI.GetDate(Week(0, 7)));
        }

        /// <summary>
        /// Keys are slash-joined name paths, so the positions can be matched after the hierarchy is
        /// rebuilt; siblings sharing a name would overwrite each other.
        /// </summary>
        static void WorldPositions(Transform t, string path, Dictionary<string, Vector3> into)
        {
            foreach (Transform c in t)
            {
                into[path + "/" + c.name] = c.position;
                WorldPositions(c, path + "/" + c.name, into);
            }
        }

        [Fact]
        public void LevelLayoutSurvivesTheRoundTrip()
        {
            JObject data = JObject.Parse(ResourceText("mapData-2.json"));
            GameObject model = new GameObject("Model");
            try
            {
                // model is passed by ref, so the test reads it back after each call rather than
                // keeping an older reference.
                JSONTemplates.ToModel(data, ref model);

                JArray parts = data.Value<JArray>("parts");
                Assert.Equal(parts.Count, model.transform.childCount);
                for (int i = 0; i < parts.Count; i++)
                {
                    Transform part = model.transform.GetChild(i);
                    Assert.Equal("part", part.tag);
                    Assert.Equal(parts[i].Value<int>("siblingIndex"), part.GetComponent<Part>().siblingIndex);
                    JArray tiles = parts[i].Value<JArray>("tiles");
                    Assert.Equal(tiles.Count, part.GetComponentsInChildren<Tile>().Length);
                    for (int j = 0; j < tiles.Count; j++)
                    {
                        // Tiles are the part's children in the same order as the JSON array.
                        Transform tile = part.GetChild(j);
                        Assert.Equal("Tile", tile.tag);
                        Assert.Equal(tiles[j].Value<string>("numName"), tile.GetComponent<Tile>().numName);
                        Assert.Equal(tiles[j].Value<string>("numName"), tile.Find("Text").GetComponent<Text>().text);
                    }
                }

                // Saving the built model and rebuilding from that save must give identical JSON.
                JObject first = JSONTemplates.FromModel(model);
                JSONTemplates.ToModel(first, ref model);
                Assert.True(JToken.DeepEquals(first, JSONTemplates.FromModel(model)));

                // Merge part1 into part2 as Constant.MergePart does, then rebuild from the saved data.
                Transform partA = model.transform.Find("part1");
                Transform partB = model.transform.Find("part2");
                // SetParent keeps world positions by default, so only the local positions change.
                partA.SetParent(partB);
                Dictionary<string, Vector3> before = new Dictionary<string, Vector3>();
                // Positions are taken after the merge and before the save, to compare with the
                // rebuilt model.
                WorldPositions(model.transform, "", before);

                JObject merged = JSONTemplates.FromModel(model);
                JSONTemplates.ToModel(merged, ref model);

                Assert.Null(model.transform.Find("part1"));
                // The rebuilt model keeps part1 nested under part2, as it was saved.
                Assert.NotNull(model.transform.Find("part2/part1"));
                Dictionary<string, Vector3> after = new Dictionary<string, Vector3>();
                WorldPositions(model.transform, "", after);
                Assert.Equal(before.Count, after.Count);
                foreach (KeyValuePair<string, Vector3> kv in before)
                {
                    // The tolerance absorbs float error from converting between local and world
                    // positions; the key names any node that fails.
                    Assert.True(Vector3.Distance(kv.Value, after[kv.Key]) < 1e-3f, kv.Key);
                }
                // Saving the rebuilt merged model must reproduce the merged JSON.
                Assert.True(JToken.DeepEquals(merged, JSONTemplates.FromModel(model)));
            }
            finally
            {
                // DestroyImmediate removes the model at once, not at the end of a frame.
                UnityEngine.Object.DestroyImmediate(model);
            }
        }
    }
}
