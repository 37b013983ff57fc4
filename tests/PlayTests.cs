/*
 * Plays the game through the example host as a player would. Each test starts a process with
 * chosen player settings, drags parts together, taps buttons and waits, then checks texts,
 * visibility, part counts and the app and server messages in the log. PastTheTutorial starts past
 * stage 1 with the sign-in closed, while the tutorial tests build a GameProcess directly. Join
 * finds tile pairs by the number after "tile" and drags one part beside its twin, leaving the
 * game's snapping to finish the join. Waits after drags and taps give animations, countdowns and
 * delayed panels time to finish before the screen is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 2–5: play a level to its end, collect the reward and go on, hints, reset and Escape, as a player
    /// does them through the example host; then the rules those jobs rest on.
    /// </summary>
    public class PlayTests
    {
        const string Model = "Canvas/GameMenu/ModelPrefab(Clone)";

        /// <summary>Stage 2 and on: the tutorial is over, the sign-in that opens by itself is closed.</summary>
        static GameProcess PastTheTutorial(int stage = 2, object more = null, string persistentPath = null)
        {
            // Extra settings merge over the stage. For example, more = { is_approve = 1, player =
            // { help_count = 0 } } gives { player: { stage: 2, help_count: 0 }, is_approve: 1 },
            // which GameProcess then merges over the app settings.
            var settings = JObject.FromObject(new { player = new { stage } });
            if (more != null)
            {
                settings.Merge(JObject.FromObject(more));
            }
            var game = new GameProcess(settings: settings, persistentPath: persistentPath);
            // Five seconds for start-up, then the sign-in's close is tapped; that tap is sent even
            // in review mode, where the panel is expected not to open.
            game.Do("wait 5");
            game.Do("tap Canvas/DailySignInUI/closeBtn");
            return game;
        }

        /// <summary>Top-level parts (groups) of the model by name, e.g. "part1".</summary>
        static List<string> Groups(GameProcess game)
        {
            // Keys relative to the model with one segment are its direct children: part1 counts,
            // but part1/part2 and part1/tile1 do not.
            return game.Centres(Model).Keys.Select(k => k.Substring(Model.Length + 1).Split('/')).Where(p => p.Length == 1).Select(p => p[0]).ToList();
        }

        /// <summary>
        /// Drags the part holding tile `num` (the first of its two found, or of any pair still apart) so that the
        /// tile lands 15 px beside its twin, within suction but not on it. False when every pair is joined.
        /// </summary>
        static bool Join(GameProcess game, string num = null)
        {
            var centres = game.Centres(Model);
            // Groups tiles by the text after the last "/tile", which is five characters long, so
            // …/part1/part2/tile12 goes to group "12". Each group is taken to hold two tiles.
            foreach (var pair in centres.Where(c => Regex.IsMatch(c.Key, "/tile\\d+$")).GroupBy(c => c.Key.Substring(c.Key.LastIndexOf("/tile") + 5)))
            {
                var tiles = pair.ToList();
                // Skipped when another number was asked for, or when both tiles already sit under
                // the same top-level part, meaning the pair is joined.
                if ((num != null && pair.Key != num) || Top(tiles[0].Key) == Top(tiles[1].Key))
                {
                    continue;
                }
                // The tile's parent path, whose centre is where the drag presses.
                var part = centres[tiles[0].Key.Substring(0, tiles[0].Key.LastIndexOf('/'))];
                // A tile at (300, 800) and a twin at (500, 600) give a drag of (215, -200),
                // leaving the tile 15 px right of its twin.
                int dx = tiles[1].Value.x - tiles[0].Value.x + 15, dy = tiles[1].Value.y - tiles[0].Value.y;
                game.Do($"drag {part.x} {part.y} {part.x + dx} {part.y + dy}");
                // One second for the snap and merge before the next Centres read.
                game.Do("wait 1");
                return true;
            }
            return false;
        }

        static string Top(string path) => path.Substring(Model.Length + 1).Split('/')[0];

        static void JoinAll(GameProcess game)
        {
            // Each pass joins one pair, so the loop ends once no pair has its tiles under
            // different parts.
            while (Join(game))
            {
            }
        }

        /// <summary>Joins every part, waits for SuccessUI's free claim button and taps it.</summary>
        static void WinAndClaimFree(GameProcess game)
        {
            JoinAll(game);
            // Seven seconds covers the countdown before freeRewardBtn shows; five after the tap
            // let the reward panels close.
            game.Do("wait 7");
            game.Do("tap Canvas/SuccessUI/freeRewardBtn");
            game.Do("wait 5");
        }

        /// <summary>
        /// Counts log lines that contain the text, not its occurrences.
        /// </summary>
        static int Count(string log, string text) => log.Split('\n').Count(l => l.Contains(text));

        static double Distance((int x, int y) a, (int x, int y) b) => Math.Sqrt(Math.Pow(a.x - b.x, 2) + Math.Pow(a.y - b.y, 2));

        [Fact]
        public void FirstLevelIsPlayedToItsEnd()
        {
            using var game = new GameProcess();
            game.Do("wait 5");
            // A fresh player starts in the tutorial, with the hand pointer shown.
            Assert.True(game.Visible("Canvas/HelpUI/hand"));

            Assert.True(Join(game, "1"));
            // Joining pair 1 nests part2 under part1, leaving the groups part3 and part1.
            Assert.Equal(new[] { "part3", "part1" }, Groups(game).OrderByDescending(g => g));
            Assert.Contains(Model + "/part1/part2", game.Centres(Model).Keys);
            // That one join asked the app for exactly one 150 vibration, hid the hand and sent no
            // success yet.
            Assert.Equal(1, Count(game.Log, "[App] setVibrator 150"));
            Assert.False(game.Visible("Canvas/HelpUI/hand"));
            Assert.Equal(0, Count(game.Log, "game/stage/success"));

            Assert.True(Join(game));
            game.Do("wait 3");
            // The whole model is centred on the screen.
            var parts = game.Centres(Model).Where(c => Regex.IsMatch(c.Key, "/part\\d$")).Select(c => c.Value).ToList();
            // A 3 px margin around the screen's middle at (540, 960).
            Assert.InRange((parts.Min(p => p.x) + parts.Max(p => p.x)) / 2, 537, 543);
            Assert.InRange((parts.Min(p => p.y) + parts.Max(p => p.y)) / 2, 957, 963);
            Assert.Contains("\"route_path\":\"game/stage/success\",\"handler\"", game.Log);
            Assert.Equal("普通领取 <color=#ffe571>100</color> 金币", game.Text("Canvas/SuccessUI/goldNumText"));
            // Each sound's copy is gone once it has played.
            Assert.DoesNotContain(game.Show("AudioCtrl(Clone)"), l => l.Contains("effectsAS(Clone)"));
        }

        [Fact]
        public void TheFreeClaimPaysTheRewardAndOpensTheNextStage()
        {
            using var game = PastTheTutorial();
            JoinAll(game);
            game.Do("wait 2");
            // The countdown first, then the free claim.
            Assert.True(game.Visible("Canvas/SuccessUI"));
            // Two seconds after the last join, SuccessUI is up but the free claim is still hidden;
            // five more seconds bring it.
            Assert.False(game.Visible("Canvas/SuccessUI/freeRewardBtn"));
            game.Do("wait 5");
            game.Do("tap Canvas/SuccessUI/freeRewardBtn");
            game.Do("wait 0.5");
            Assert.Equal("x 100", game.Text("Canvas/ReceiveCompleteUI/normalGroup/textReceiveNum"));
            // The group showing a raised amount stays hidden for a free claim.
            Assert.False(game.Visible("Canvas/ReceiveCompleteUI/upTaskGroup"));
            game.Do("wait 5");
            Assert.False(game.Visible("Canvas/SuccessUI"));
            Assert.False(game.Visible("Canvas/ReceiveCompleteUI"));
            // 600 is the starting 500 plus the 100 reward, and stage 2 has moved on to 3.
            Assert.Equal("600", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("20/1000", game.Text("Canvas/GameMenu/btnGroup/poolGoldBtn/poolGoldText"));
            Assert.Equal("第3关", game.Text("Canvas/GameMenu/levelText"));
            // Stage 3 plays the third map: four parts, three pairs.
            Assert.Equal(4, Groups(game).Count);
            Assert.Equal(6, game.Centres(Model).Keys.Count(k => k.Contains("/tile")));
        }

        [Fact]
        public void AHintJoinsOnePairAndUsesOneHint()
        {
            using var game = PastTheTutorial();
            // A player past the tutorial has three hints.
            Assert.Equal("x3", game.Text("Canvas/GameMenu/promptBtn/numText"));
            game.Do("tap Canvas/GameMenu/promptBtn");
            game.Do("wait 1");
            Assert.Contains("\"route_path\":\"game/item/use\"", game.Log);
            // The hint joins one pair, taking four groups to three, and the count drops to two.
            Assert.Equal(3, Groups(game).Count);
            Assert.Equal("x2", game.Text("Canvas/GameMenu/promptBtn/numText"));
        }

        [Fact]
        public void ResetRebuildsTheModelAndEscapeTwiceQuits()
        {
            using var game = PastTheTutorial();
            Assert.True(Join(game));
            Assert.Equal(3, Groups(game).Count);
            game.Do("tap Canvas/GameMenu/resetBtn");
            game.Do("wait 0.5");
            // Reset brings back four separate parts with all eight tiles.
            Assert.Equal(4, Groups(game).Count);
            Assert.Equal(8, game.Centres(Model).Keys.Count(k => k.Contains("/tile")));

            game.Do("key escape");
            Assert.Equal("再次点击后退键退出游戏!", game.Text("Canvas/ToastUI(Clone)/textContent"));
            // Two presses more than 2 s apart each only warn.
            game.Do("wait 2.5");
            // The previous press is more than 2 s old, so this press only warns again and the host
            // prints nothing.
            Assert.Empty(game.Do("key escape"));
            game.Do("wait 0.5");
            // Half a second after a warning, the next press quits, and the host prints quit.
            Assert.Equal(new List<string> { "quit" }, game.Do("key escape"));
        }

        [Fact]
        public void ReviewModeClaimsInSimpleSuccessUIAndBuysHintsWithGold()
        {
            using var game = PastTheTutorial(more: new { is_approve = 1, player = new { help_count = 0 } });
            // With is_approve set, the daily sign-in does not open.
            Assert.False(game.Visible("Canvas/DailySignInUI"));
            game.Do("tap Canvas/GameMenu/promptBtn");
            game.Do("wait 1");
            Assert.False(game.Visible("Canvas/PromptUI"));
            // In review mode, a hint is bought for 200 gold in SimplePromptUI instead of through
            // PromptUI.
            Assert.Equal("x200", game.Text("Canvas/SimplePromptUI/priceText"));
            game.Do("tap Canvas/SimplePromptUI/rewardBtn");
            game.Do("wait 1");
            Assert.Equal("x1", game.Text("Canvas/GameMenu/promptBtn/numText"));
            // One hint is bought: 500 gold less 200 leaves 300.
            Assert.Equal("300", game.Text("Canvas/numInfo/goldText"));

            JoinAll(game);
            game.Do("wait 4");
            Assert.False(game.Visible("Canvas/SuccessUI"));
            // Review mode claims in SimpleSuccessUI, where 100 gold takes 300 to 400 and the stage
            // moves to 3.
            Assert.Equal("领取100金币", game.Text("Canvas/SimpleSuccessUI/rewardBtn/numBtnText"));
            game.Do("tap Canvas/SimpleSuccessUI/rewardBtn");
            game.Do("wait 0.5");
            Assert.Equal("x 100", game.Text("Canvas/ReceiveCompleteUI/normalGroup/textReceiveNum"));
            game.Do("wait 5");
            Assert.Equal("400", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("第3关", game.Text("Canvas/GameMenu/levelText"));
        }

        [Fact]
        public void ReviewModeRefusesAHintWhenGoldIsShort()
        {
            using var game = PastTheTutorial(more: new { is_approve = 1, player = new { help_count = 0, gold = 100 } });
            game.Do("tap Canvas/GameMenu/promptBtn");
            game.Do("tap Canvas/SimplePromptUI/rewardBtn");
            game.Do("wait 0.5");
            // 100 gold is short of the 200 price, so a toast shows, the gold is unchanged and the
            // button's playerImg stays shown.
            Assert.Equal("金币不足", game.Text("Canvas/ToastUI(Clone)/textContent"));
            Assert.Equal("100", game.Text("Canvas/numInfo/goldText"));
            Assert.True(game.Visible("Canvas/GameMenu/promptBtn/playerImg"));
        }

        [Fact]
        public void TheTutorialMovesOnlyItsFirstPartAndPutsAMissBack()
        {
            using var game = new GameProcess();
            game.Do("wait 5");
            var before = game.Centres(Model);
            var part1 = before[Model + "/part1"];
            var part3 = before[Model + "/part3"];
            game.Do($"drag {part3.x} {part3.y} {part3.x + 150} {part3.y + 150}");
            // In the tutorial, dragging part3 leaves it within 12 px of where it was.
            Assert.InRange(Distance(game.Centres(Model)[Model + "/part3"], part3), 0, 12);
            game.Do($"drag {part1.x} {part1.y} {part1.x + 150} {part1.y - 100}");
            game.Do("wait 0.5");
            // part1, dropped away from its twin, goes back to within 12 px; the hand stays and no
            // join happens.
            Assert.InRange(Distance(game.Centres(Model)[Model + "/part1"], part1), 0, 12);
            Assert.True(game.Visible("Canvas/HelpUI/hand"));
            Assert.Equal(3, Groups(game).Count);
        }

        [Fact]
        public void PastTheTutorialAMissStaysWhereItIsDroppedAndSways()
        {
            using var game = PastTheTutorial();
            var part3 = game.Centres(Model)[Model + "/part3"];
            var drop = (x: part3.x + 100, y: part3.y - 100);
            // Past the tutorial, part3 dropped away from any twin stays within 20 px of the drop
            // for 4 s, and its centre must change at least once.
            game.Do($"drag {part3.x} {part3.y} {drop.x} {drop.y}");
            var seen = new HashSet<(int, int)>();
            for (int i = 0; i < 8; i++)
            {
                var now = game.Centres(Model)[Model + "/part3"];
                Assert.InRange(Distance(now, drop), 0, 20);
                seen.Add(now);
                game.Do("wait 0.5");
            }
            Assert.True(seen.Count > 1);
            Assert.Equal(4, Groups(game).Count);
        }

        [Fact]
        public void SuccessComesOnlyWhenOnePieceIsLeft()
        {
            using var game = PastTheTutorial();
            Assert.True(Join(game, "1"));
            Assert.True(Join(game, "4"));
            game.Do("wait 3");
            // After joining pairs 1 and 4, two groups remain, with no success call and no panel.
            Assert.Equal(2, Groups(game).Count);
            Assert.Equal(0, Count(game.Log, "game/stage/success"));
            Assert.False(game.Visible("Canvas/SuccessUI"));
            Assert.True(Join(game));
            game.Do("wait 3");
            Assert.Single(Groups(game));
            Assert.True(game.Visible("Canvas/SuccessUI"));
        }

        [Fact]
        public void AFreeClaimAfterTwoInARowAsksForTheFullScreenAdAcrossARestart()
        {
            string prefs = GameProcess.TempDir();
            using (var game = PastTheTutorial(persistentPath: prefs))
            {
                WinAndClaimFree(game);
                WinAndClaimFree(game);
                // Two wins from stage 2 reach stage 4 with no full-screen ad asked for.
                Assert.Equal("第4关", game.Text("Canvas/GameMenu/levelText"));
                Assert.Equal(0, Count(game.Log, "showFullVideoAd"));
                // A third in the same run asks for it.
                WinAndClaimFree(game);
                // The third win's free claim posts the showFullVideoAd request to the app.
                Assert.Equal(1, Count(game.Log, "[App] postMessage {\"action_name\":\"showFullVideoAd\""));
            }
            // New process, same PlayerPrefs folder: its log starts empty, so the single request
            // below comes from the first free claim after the restart.
            using (var game = PastTheTutorial(stage: 5, persistentPath: prefs))
            {
                WinAndClaimFree(game);
                Assert.Equal(1, Count(game.Log, "[App] postMessage {\"action_name\":\"showFullVideoAd\""));
                // The ad watched, the free reward is paid and the next stage opens.
                Assert.Equal("600", game.Text("Canvas/numInfo/goldText"));
                // The gold is the starting 500 plus one free reward of 100, and stage 5 has moved
                // on to 6.
                Assert.Equal("第6关", game.Text("Canvas/GameMenu/levelText"));
            }
        }

        [Fact]
        public void TheAdClaimPaysTheAdRewardUntilAdCountRunsOutAndCloseGoesOnWithout()
        {
            using var game = PastTheTutorial(more: new { player = new { ad_count = 1 } });
            JoinAll(game);
            game.Do("wait 7");
            game.Do("tap Canvas/SuccessUI/rewardADBtn");
            game.Do("wait 0.5");
            // With one ad watch left, the ad claim pays 300, three times the 100 free reward,
            // shown as a 200% raise.
            Assert.Equal("x 300", game.Text("Canvas/ReceiveCompleteUI/normalGroup/textReceiveNum"));
            Assert.Equal("x100", game.Text("Canvas/ReceiveCompleteUI/upTaskGroup/beforeNumText"));
            Assert.Equal("提升200%", game.Text("Canvas/ReceiveCompleteUI/upTaskGroup/rateText"));
            game.Do("wait 6");
            // 500 plus 300 gives 800, and stage 2 moves on to 3.
            Assert.Equal("800", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("第3关", game.Text("Canvas/GameMenu/levelText"));

            JoinAll(game);
            game.Do("wait 7");
            game.Do("tap Canvas/SuccessUI/rewardADBtn");
            game.Do("wait 0.3");
            // The expected text holds a backslash followed by n, not a line break, as the C#
            // escape gives.
            Assert.Equal("观看视频次数已用完，请明日再试\\n     （点击下方普通领取）", game.Text("Canvas/ToastUI(Clone)/textContent"));
            // Only the first ad claim asked the app for a video, and the free claim is still
            // offered.
            Assert.Equal(1, Count(game.Log, "\"action_name\":\"showReward\""));
            Assert.True(game.Visible("Canvas/SuccessUI/freeRewardBtn"));
            // Closing takes no reward and goes on.
            game.Do("tap Canvas/SuccessUI/closeBtn");
            game.Do("wait 1");
            Assert.False(game.Visible("Canvas/SuccessUI"));
            // Closing pays nothing: the gold stays 800 and stage 3 moves on to 4.
            Assert.Equal("800", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("第4关", game.Text("Canvas/GameMenu/levelText"));
        }

        [Fact]
        public void MoreStagesAreFetchedWhenFewRemain()
        {
            using var game = new GameProcess();
            game.Do("wait 5");
            WinAndClaimFree(game);
            WinAndClaimFree(game);
            // After two wins from stage 1, only the stage list request sent at start-up is in the
            // log.
            Assert.Equal(1, Count(game.Log, "\"route_path\":\"game/stage/list\""));
            WinAndClaimFree(game);
            // The third win requests stages from 6 on, and both parts of the pattern must sit on
            // one log line, since . does not match a newline.
            Assert.Matches("\"route_path\":\"game/stage/list\".*\"params_data\":\\{\"start_stage\":6\\}", game.Log);
            Assert.Equal("第4关", game.Text("Canvas/GameMenu/levelText"));
            WinAndClaimFree(game);
            WinAndClaimFree(game);
            WinAndClaimFree(game);
            // Stage 7 comes from the second list.
            Assert.Equal("第7关", game.Text("Canvas/GameMenu/levelText"));
            // A request names stage 6 with id 10006.
            Assert.Contains("\"params_data\":{\"id\":10006,\"stage\":6}", game.Log);
        }

        [Fact]
        public void WithNoHintsLeftPromptUIsAdRaisesTheCount()
        {
            using var game = PastTheTutorial(more: new { player = new { help_count = 0 } });
            // With no hints, the count text is hidden.
            Assert.False(game.Visible("Canvas/GameMenu/promptBtn/numText"));
            game.Do("tap Canvas/GameMenu/promptBtn");
            game.Do("wait 1");
            Assert.Contains("\"route_path\":\"game/item/info\"", game.Log);
            // The prompt with no hints asks the server for item info and opens PromptUI offering
            // 2, without using any hint.
            Assert.Equal("x2", game.Text("Canvas/PromptUI/numText"));
            Assert.Equal(0, Count(game.Log, "game/item/use"));
            game.Do("tap Canvas/PromptUI/rewardBtn");
            game.Do("wait 1");
            Assert.Contains("\"route_path\":\"game/item/add\"", game.Log);
            Assert.False(game.Visible("Canvas/PromptUI"));
            // PromptUI's ad claim adds the hints on the server, closes the panel, and the button
            // then shows x2.
            Assert.Equal("x2", game.Text("Canvas/GameMenu/promptBtn/numText"));
        }

        [Fact]
        public void TheHintButtonShakesAfterFiveSecondsWithoutAMerge()
        {
            using var game = PastTheTutorial();
            // The merge comes between two shakes of the timer started at load, and starts it again.
            game.Do("wait 2");
            Assert.True(Join(game));
            const string image = "Canvas/GameMenu/promptBtn/btnImage";
            game.Do("wait 3.5");
            // About 4.5 s after the merge (Join's 1 s wait plus 3.5 s), the image line has no ∠
            // mark yet.
            Assert.DoesNotContain("∠", game.Show(image)[0]);
            bool shook = false;
            // Polls every 0.1 s, for at most 1.5 s more, until the mark appears.
            for (int i = 0; i < 15 && !shook; i++)
            {
                game.Do("wait 0.1");
                shook = game.Show(image)[0].Contains("∠");
            }
            Assert.True(shook);
        }
    }
}
