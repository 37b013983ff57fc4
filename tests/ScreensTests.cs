/*
 * Tests the screens around the puzzle by driving a running game through GameProcess. Each test
 * sends text commands (wait, tap, drag, key) and checks node visibility, node text and the game's
 * log. Anonymous settings objects seed the player and can make chosen server routes fail. Each
 * process is disposed by its using block, and counting "---Awake" lines in the log shows how many
 * times the game reloaded. The last test starts no process: it plugs a UnityBridge into
 * AndroidJavaClass and drives CashDataManager directly through the EventBus.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The screens around the puzzle: sign-in, red envelopes, coin pool, settings, login, withdraw screen and
    /// records, the app's task pages and toasts.
    /// </summary>
    public class ScreensTests
    {
        /// <summary>
        /// Scene path of the instantiated puzzle model; MergeFirstPair builds part and tile paths
        /// by appending to it.
        /// </summary>
        const string Model = "Canvas/GameMenu/ModelPrefab(Clone)";
        const string PoolBtn = "Canvas/GameMenu/btnGroup/poolGoldBtn";
        /// <summary>
        /// Amount line of the reward popup; tests read it just after a claim and again a few
        /// seconds later, because the popup can show a second reward in the same place.
        /// </summary>
        const string Received = "Canvas/ReceiveCompleteUI/normalGroup/textReceiveNum";
        /// <summary>
        /// Path of the toast instance; its textContent and textTitle children hold the message.
        /// </summary>
        const string Toast = "Canvas/ToastUI(Clone)";

        /// <summary>
        /// Counts literal occurrences of part in text; Regex.Escape stops characters such as quotes
        /// or brackets in part from acting as pattern syntax, e.g. Count("---Awake\n---Awake\n",
        /// "---Awake\n") is 2.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        /// <summary>Drags part1 so that its tile 1 lands 17 px off its twin on part2 (level 1).</summary>
        static void MergeFirstPair(GameProcess game)
        {
            // Centres maps each node path under the model to its screen point, so the drag can
            // start on the part's own centre.
            var c = game.Centres(Model);
            var part = c[Model + "/part1"];
            var tile = c[Model + "/part1/tile1"];
            var twin = c[Model + "/part2/tile1"];
            // Adding (twin − tile) to the part's centre would put tile 1 exactly on its twin; the
            // +12/−12 leaves it about 17 px away diagonally. E.g. part (300,900), tile (280,920),
            // twin (500,700) gives a drop at (532,668).
            game.Do($"drag {part.x} {part.y} {part.x + twin.x - tile.x + 12} {part.y + twin.y - tile.y - 12}");
            game.Do("wait 1");
            // The anchored pattern matches only "partN @" lines directly under the model, so tiles
            // are not counted; exactly two parts left means the drag merged a pair.
            Assert.Equal(2, game.Show(Model).Count(l => Regex.IsMatch(l, "^" + Regex.Escape(Model) + "/part\\d @")));
        }

        [Fact]
        public void SignInTakesTodaysAdsThenPaysGoldAndCouponsAndRefusesASecondSignIn()
        {
            // sign_days = 1 marks day 1 as signed, so day 2 is today; stage 2 is past the
            // tutorial, so the sign-in opens at start.
            using var game = new GameProcess(settings: new { player = new { stage = 2, sign_days = 1 } });
            game.Do("wait 5");
            const string day2 = "Canvas/DailySignInUI/signInItemGroup/SignInItem2";
            Assert.True(game.Visible(day2 + "/todayImage"));
            Assert.False(game.Visible(day2 + "/signInImage"));
            Assert.True(game.Visible("Canvas/DailySignInUI/signInItemGroup/SignInItem1/signInImage"));

            // The first tap plays one ad and the toast asks for one more video; the second tap
            // then completes the sign-in.
            game.Do("tap Canvas/DailySignInUI/signInBtn");
            game.Do("wait 0.3");
            Assert.Equal("再观看1个视频即可完成签到", game.Text(Toast + "/textContent"));
            game.Do("tap Canvas/DailySignInUI/signInBtn");
            game.Do("wait 0.3");
            // The popup shows the gold first, then, 3.5 s later, the coupon in the same text.
            Assert.Equal("x 100", game.Text(Received));
            game.Do("wait 3.5");
            Assert.Equal("x 1", game.Text(Received));
            game.Do("tap Canvas/ReceiveCompleteUI/okBtn");
            Assert.False(game.Visible("Canvas/ReceiveCompleteUI"));
            Assert.True(game.Visible(day2 + "/signInImage"));
            Assert.Equal("今日已签到", game.Text("Canvas/DailySignInUI/infoText"));
            // 600 is the seeded 500 plus the 100 just received; the coupon count goes from 0 to 1.
            Assert.Equal("600", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("1", game.Text("Canvas/numInfo/payTicketText"));

            // Today's ads are done: the server refuses, and its msg is the toast.
            game.Do("tap Canvas/DailySignInUI/signInBtn");
            game.Do("wait 0.3");
            Assert.Equal("今日已签到，明天再来吧", game.Text(Toast + "/textContent"));
        }

        [Fact]
        public void AnAdClosedEarlyGivesAToastAndNoReward()
        {
            // ad_complete = false makes the simulated ad close before it finishes.
            using var game = new GameProcess(settings: new { ad_complete = false, player = new { stage = 2 } });
            game.Do("wait 5");
            game.Do("tap Canvas/DailySignInUI/signInBtn");
            game.Do("wait 0.3");
            Assert.Equal("视频未看完", game.Text(Toast + "/textContent"));
            // No sign/save request appears in the log, so nothing was claimed from the server.
            Assert.DoesNotContain("game/sign/save", game.Log);
        }

        [Fact]
        public void ATimedRedEnvelopeOpensOnlyAfterItsCountdownAndPaysGoldWithAPoolShare()
        {
            // Packet 1 is due in 4 s and packet 2 in 180 s; the checks read the first button
            // clone, whose timer runs from 4.
            using var game = new GameProcess(settings: new
            {
                player = new
                {
                    red_packets = new[]
                    {
                        new { id = 1, left_seconds = 4, duration = 300, times = 5, gold = 200 },
                        new { id = 2, left_seconds = 180, duration = 600, times = 3, gold = 500 }
                    }
                }
            });
            const string btn = "Canvas/GameMenu/onlineREGroup/onlineREBtn(Clone)";
            game.Do("wait 1.5");
            // 1.5 s into a 4 s countdown, the pattern accepts 1 to 3 seconds left, to allow for
            // frame timing.
            Assert.Matches("^00:0[1-3]$", game.Text(btn + "/timerText"));
            // While counting down, the button is not active, and GameProcess answers the tap with
            // an error line instead of tapping.
            Assert.Contains("tap: no active button at " + btn, game.Do("tap " + btn));
            Assert.False(game.Visible("Canvas/OnlineRedEnvelopeUI"));

            // 1.5 + 3 = 4.5 s, which is past the 4 s countdown, so the button reads as claimable.
            game.Do("wait 3");
            Assert.Equal("可领取", game.Text(btn + "/timerText"));
            game.Do("tap " + btn);
            Assert.True(game.Visible("Canvas/OnlineRedEnvelopeUI"));
            game.Do("tap Canvas/OnlineRedEnvelopeUI/rewardBtn");
            game.Do("wait 0.3");
            Assert.Equal("x 200", game.Text(Received));
            game.Do("wait 4");
            // 500 seeded gold + 200 from the packet = 700.
            Assert.Equal("700", game.Text("Canvas/numInfo/goldText"));
            // The claim also added 40, a fifth of the 200, to the coin pool, whose limit is 1000.
            Assert.Equal("40/1000", game.Text(PoolBtn + "/poolGoldText"));
            // After the claim the countdown restarts from the packet's 300 s duration (05:00), so
            // about 4 s later it reads 04:xx; 05:xx is also accepted.
            Assert.Matches("^0[45]:\\d\\d$", game.Text(btn + "/timerText"));
        }

        [Fact]
        public void TheInsertScreenRedEnvelopePaysItsGold()
        {
            // Due after 2 s, so after the 3 s wait the button shows it can be claimed.
            using var game = new GameProcess(settings: new { player = new { insert_red_packet = new { left_seconds = 2 } } });
            game.Do("wait 3");
            Assert.Equal("领金币", game.Text("Canvas/GameMenu/btnGroup/insterREBtn/timerText"));
            game.Do("tap Canvas/GameMenu/btnGroup/insterREBtn");
            game.Do("tap Canvas/InsterRedEnvelopeUI/rewardBtn");
            game.Do("wait 0.3");
            Assert.False(game.Visible("Canvas/InsterRedEnvelopeUI"));
            Assert.Equal("x 50", game.Text(Received));
            game.Do("wait 3");
            // 500 + the 50 shown in the popup = 550.
            Assert.Equal("550", game.Text("Canvas/numInfo/goldText"));
        }

        [Fact]
        public void ThePoolIsReceivedThenItsLimitRaisedUntilNoRaiseIsLeft()
        {
            // 300 from yesterday can be received, 40 has gathered today, and one limit raise is
            // left.
            using var game = new GameProcess(settings: new { player = new { yesterday_pool_gold = 300, today_pool_gold = 40, scale_count = 1 } });
            game.Do("wait 3");
            Assert.Equal("300/1000", game.Text(PoolBtn + "/poolGoldText"));
            Assert.True(game.Visible(PoolBtn + "/redDot"));

            // Yesterday's pool: received without an ad.
            game.Do("tap " + PoolBtn);
            game.Do("wait 0.3");
            Assert.Equal("300/1000", game.Text("Canvas/PoolGoldUI/poolGoldText"));
            Assert.Equal("无需观看广告", game.Text("Canvas/PoolGoldUI/btnInfoText"));
            game.Do("tap Canvas/PoolGoldUI/rewardBtn");
            game.Do("wait 0.3");
            Assert.False(game.Visible("Canvas/PoolGoldUI"));
            Assert.False(game.Visible(PoolBtn + "/redDot"));
            Assert.Equal("x 300", game.Text(Received));
            game.Do("wait 3");
            // 500 + 300 = 800.
            Assert.Equal("800", game.Text("Canvas/numInfo/goldText"));

            // Today's pool: an ad raises the limit, and the button follows at once.
            game.Do("tap " + PoolBtn);
            game.Do("wait 0.3");
            Assert.Equal("40/1000", game.Text("Canvas/PoolGoldUI/poolGoldText"));
            Assert.Equal("今日剩余次数：1", game.Text("Canvas/PoolGoldUI/btnInfoText"));
            game.Do("tap Canvas/PoolGoldUI/rewardBtn");
            game.Do("wait 0.3");
            Assert.Equal("恭喜获得", game.Text(Toast + "/textTitle"));
            Assert.Equal("存钱容量+500", game.Text(Toast + "/textContent"));
            // The limit goes from 1000 to 1500 and the menu button shows it without the pool
            // screen being reopened.
            Assert.Equal("40/1500", game.Text(PoolBtn + "/poolGoldText"));

            // No raise left: the limit is reached and the button is off.
            Assert.Equal("40/1500", game.Text("Canvas/PoolGoldUI/poolGoldText"));
            // With scale_count used up, the info text hides and the reward button stops being
            // active.
            Assert.False(game.Visible("Canvas/PoolGoldUI/btnInfoText"));
            Assert.Contains("tap: no active button at Canvas/PoolGoldUI/rewardBtn", game.Do("tap Canvas/PoolGoldUI/rewardBtn"));

            // A raise whose request fails after the ad says so.
            using var failing = new GameProcess(settings: new { failing_routes = new[] { "game/poolgold/scale" }, player = new { today_pool_gold = 40, scale_count = 1 } });
            failing.Do("wait 3");
            failing.Do("tap " + PoolBtn);
            failing.Do("wait 0.3");
            failing.Do("tap Canvas/PoolGoldUI/rewardBtn");
            failing.Do("wait 0.3");
            Assert.Equal("网络连接失败", failing.Text(Toast + "/textContent"));
        }

        [Fact]
        public void SoundAndVibrationStayOffAfterARestartAndTheTextPagesNameTheGame()
        {
            // Both processes get this persistent path, so preferences saved by the first are
            // loaded by the second.
            string prefs = GameProcess.TempDir();
            using (var game = new GameProcess(persistentPath: prefs))
            {
                game.Do("wait 5");
                game.Do("tap Canvas/GameMenu/settingBtn");
                Assert.Equal("1.0.3", game.Text("Canvas/SettingUI/versionText"));
                // A guest is offered neither sign-out nor account cancellation.
                Assert.False(game.Visible("Canvas/SettingUI/signoutBtn"));
                Assert.False(game.Visible("Canvas/SettingUI/accountCancellationBtn"));
                // AudioCtrl being present means sound is on; the audio toggle removes it.
                Assert.True(game.Visible("AudioCtrl(Clone)"));
                game.Do("tap Canvas/SettingUI/audioSettingBtn");
                game.Do("tap Canvas/SettingUI/vibratorSettingBtn");
                Assert.False(game.Visible("AudioCtrl(Clone)"));

                game.Do("tap Canvas/SettingUI/userAgreementBtn");
                Assert.StartsWith("开心拼图用户协议", game.Text("Canvas/UserAgreementUI/content/infoText"));
                game.Do("tap Canvas/UserAgreementUI/closeBtns");
                game.Do("tap Canvas/SettingUI/privacyPolicyBtn");
                string privacy = game.Text("Canvas/PrivacyPolicyUI/content/infoText");
                Assert.StartsWith("开心拼图隐私政策", privacy);
                // The placeholder must have been replaced by the game's name.
                Assert.DoesNotContain("{gamename}", privacy);
                game.Do("tap Canvas/PrivacyPolicyUI/closeBtns");
                game.Do("tap Canvas/SettingUI/closeBtns");

                // A merge is where vibration would fire; no setVibrator call in the log shows
                // vibration is off.
                MergeFirstPair(game);
                Assert.DoesNotContain("[App] setVibrator", game.Log);
            }
            // Second start on the same path: sound and vibration must still be off.
            using (var game = new GameProcess(persistentPath: prefs))
            {
                game.Do("wait 5");
                Assert.False(game.Visible("AudioCtrl(Clone)"));
                // The sign-in screen is closed first so that the drag reaches the puzzle.
                game.Do("tap Canvas/DailySignInUI/closeBtn");
                MergeFirstPair(game);
                Assert.DoesNotContain("[App] setVibrator", game.Log);
            }
        }

        [Fact]
        public void LoginFromTheWithdrawScreenReloadsLoggedInAndSignOutReloadsAsAGuest()
        {
            // Default settings start the game as a guest.
            using var game = new GameProcess();
            game.Do("wait 3");
            game.Do("tap Canvas/numInfo/withdrawBtn");
            Assert.Equal("登录后可提现", game.Text("Canvas/WithdrawUI/PadUserInfo/textLoginTitle"));
            game.Do("tap Canvas/WithdrawUI/PadUserInfo/btnLoginWx");
            Assert.False(game.Visible("Canvas/WithdrawUI"));

            // The agreement first: without it the bubble shows and nothing is asked of the app.
            game.Do("tap Canvas/WXLoadingUI/wxBtn");
            Assert.True(game.Visible("Canvas/WXLoadingUI/redBubble"));
            Assert.DoesNotContain("loginWx", game.Log);
            game.Do("tap Canvas/WXLoadingUI/readToggle");
            Assert.False(game.Visible("Canvas/WXLoadingUI/redBubble"));
            game.Do("tap Canvas/WXLoadingUI/wxBtn");
            game.Do("wait 2");
            // Two Awake lines: the first start plus the reload after login.
            Assert.Equal(2, Count(game.Log, "---Awake\n"));

            game.Do("tap Canvas/numInfo/withdrawBtn");
            // The reloaded game shows the account's name and no login button.
            Assert.Equal("拼图玩家", game.Text("Canvas/WithdrawUI/PadUserInfo/textUserName"));
            Assert.False(game.Visible("Canvas/WithdrawUI/PadUserInfo/btnLoginWx"));
            game.Do("tap Canvas/WithdrawUI/closeBtn");

            game.Do("tap Canvas/GameMenu/settingBtn");
            game.Do("tap Canvas/SettingUI/signoutBtn");
            game.Do("tap Canvas/SignOutUI/okBtn");
            game.Do("wait 2");
            // A third Awake: signing out reloaded the game again.
            Assert.Equal(3, Count(game.Log, "---Awake\n"));
            game.Do("tap Canvas/GameMenu/settingBtn");
            // As a guest again, the settings screen offers no sign-out.
            Assert.False(game.Visible("Canvas/SettingUI/signoutBtn"));
        }

        [Fact]
        public void AFailedLoginShowsAToast()
        {
            // login_succeeds = false makes the app report a failed login.
            using var game = new GameProcess(settings: new { login_succeeds = false });
            game.Do("wait 3");
            game.Do("tap Canvas/numInfo/withdrawBtn");
            game.Do("tap Canvas/WithdrawUI/PadUserInfo/btnLoginWx");
            game.Do("tap Canvas/WXLoadingUI/readToggle");
            game.Do("tap Canvas/WXLoadingUI/wxBtn");
            game.Do("wait 0.3");
            Assert.Equal("登录失败", game.Text(Toast + "/textContent"));
            // The login screen stays open so the player can try again.
            Assert.True(game.Visible("Canvas/WXLoadingUI"));
        }

        [Fact]
        public void AccountCancellationReloadsAsAGuest()
        {
            // Starting logged in is what makes the cancellation button appear.
            using var game = new GameProcess(settings: new { logged_in = true });
            game.Do("wait 3");
            game.Do("tap Canvas/GameMenu/settingBtn");
            game.Do("tap Canvas/SettingUI/accountCancellationBtn");
            game.Do("tap Canvas/AccountCancellationUI/okBtn");
            game.Do("wait 2");
            // removeAccount is asked of the app, then the game reloads, giving a second Awake
            // line.
            Assert.Contains("removeAccount", game.Log);
            Assert.Equal(2, Count(game.Log, "---Awake\n"));
            game.Do("tap Canvas/GameMenu/settingBtn");
            Assert.False(game.Visible("Canvas/SettingUI/accountCancellationBtn"));
        }

        [Fact]
        public void RecordsPageOnADragToTheBottomAndShowTheEmptyText()
        {
            // No starting gold: the coin records are empty.
            using var game = new GameProcess(settings: new { player = new { gold = 0 } });
            const string rows = "Canvas/WithdrawalsRecordUI/WithdrawPanel";
            // Each record item has one status text, so counting those lines in Show counts the
            // rows.
            Func<int> rowCount = () => game.Show(rows).Count(l => l.Contains("/textRecordStatus \""));
            game.Do("wait 3");
            game.Do("tap Canvas/numInfo/withdrawBtn");
            game.Do("tap Canvas/WithdrawUI/recordBtn");
            game.Do("wait 0.5");
            // Page 1 holds 10 records.
            Assert.Equal(10, rowCount());
            Assert.Equal("审核中", game.Text(rows + "/ScrollView/Content/RecordItem(Clone)/textRecordStatus"));
            Assert.Equal("0.30元", game.Text(rows + "/ScrollView/Content/RecordItem(Clone)/textRecordNum"));

            // A drag upward by the view's height ends at the bottom: the next page.
            game.Do("drag 540 600 540 1800");
            game.Do("wait 0.5");
            // Page 2 adds 2 rows, for 12.
            Assert.Equal(12, rowCount());
            // Page 3 is empty: the counter stays, so the next drag asks for page 3 again.
            game.Do("drag 540 600 540 1800");
            game.Do("wait 0.5");
            game.Do("drag 540 600 540 1800");
            game.Do("wait 0.5");
            Assert.Equal(12, rowCount());
            // The pattern matches requests for page 3 in the log; two drags after page 2 give
            // exactly two.
            Assert.Equal(2, Regex.Matches(game.Log, "pay/history\",\"handler\":\"[^\"]+\",\"params_data\":\\{\"page\":3\\}").Count);

            // Switching to coin records with 0 starting gold gives an empty list and its empty
            // text.
            game.Do("tap Canvas/WithdrawalsRecordUI/goldBtn");
            game.Do("wait 0.5");
            Assert.Equal("暂无记录", game.Text("Canvas/WithdrawalsRecordUI/textNoRecord"));

            // Opened again, while its panels are hidden, it starts over from page 1.
            game.Do("tap Canvas/WithdrawalsRecordUI/btnClose");
            game.Do("tap Canvas/WithdrawUI/recordBtn");
            game.Do("wait 0.5");
            // Back to the 10 rows of page 1.
            Assert.Equal(10, rowCount());
        }

        [Fact]
        public void EachTaskPageOpensInTheAppAndTheReturnRefreshesGameInfo()
        {
            using var game = new GameProcess();
            game.Do("wait 3");
            // The button names and page names share an order, but the checks below only require
            // each page name to appear in the log.
            string[] buttons = { "doudouBtn", "cbdBtn", "xwBtn", "mgBtn", "ShanhuBtn", "UpTaskBtn" };
            string[] pages = { "showDD", "showCbdTaskList", "showXianWan", "showRewardTaskList", "showShanhuTask", "showClickEcpmTask" };
            // Baseline count of game/info requests before any task page is opened.
            int before = Count(game.Log, "\"route_path\":\"game/info\"");
            foreach (string button in buttons)
            {
                game.Do("tap Canvas/GameMenu/btnGroup/" + button);
                game.Do("wait 0.5");
            }
            string log = game.Log;
            foreach (string page in pages)
            {
                Assert.Contains("[App] " + page + "\n", log);
            }
            // Each return from a page adds one game/info request, so six taps add six.
            Assert.Equal(before + buttons.Length, Count(log, "\"route_path\":\"game/info\""));
        }

        [Fact]
        public void AToastShowsItsTextThenFadesOut()
        {
            using var game = new GameProcess();
            game.Do("wait 3");
            // The back key shows the exit toast.
            game.Do("key escape");
            // At 2.9 s the text is still shown; by 3.5 s the toast has faded.
            game.Do("wait 2.9");
            Assert.Equal("再次点击后退键退出游戏!", game.Text(Toast + "/textContent"));
            // This toast has no title, unlike the pool raise toast.
            Assert.False(game.Visible(Toast + "/textTitle"));
            game.Do("wait 0.6");
            Assert.False(game.Visible(Toast));
        }

        [Fact]
        public void AFailedRequestsToastOpensErrorUIWhenItsTextHoldsAWebAddress()
        {
            // A failed pool-info request with the default error text gives only a toast.
            using (var game = new GameProcess(settings: new { failing_routes = new[] { "game/poolgold/info" } }))
            {
                game.Do("wait 1");
                Assert.Equal("网络连接失败", game.Text(Toast + "/textContent"));
                Assert.False(game.Visible("Canvas/ErrorUI"));
            }
            // When the error text holds a web address, ErrorUI opens and no toast is shown.
            using (var game = new GameProcess(settings: new { failing_routes = new[] { "game/poolgold/info" }, network_error = "failed to connect to https://api.example.com" }))
            {
                game.Do("wait 1");
                Assert.False(game.Visible(Toast));
                Assert.True(game.Visible("Canvas/ErrorUI"));
            }
        }

        [Fact]
        public void CashDataManagerAnswersARefreshWithPayInfo()
        {
            string dir = AppContext.BaseDirectory;
            // The bridge reads settings and bundles from the test output directory, and it hands
            // each message it sends to NativeAsyncApi.
            var app = new AndroidApp.UnityBridge(Path.Combine(dir, "app-settings.json"), Path.Combine(dir, "bundles"), () => DateTime.Now,
                (target, method, message) => NativeAsyncApi.Instance.OnMessageReceives(message), focus => { });
            // Registering under ANDROIDCLASS routes AndroidJavaClass static calls to the bridge.
            AndroidJavaClass.Register(Constant.ANDROIDCLASS, app.CallStatic);
            PayInfoS2C heard = null;
            Action<object> listener = o => heard = (PayInfoS2C)o;
            EventBus.GetInstance().AddListener(EventDef.LOAD_CASH_DATA_SUCCESS, listener);
            try
            {
                // The manager is created before the refresh is emitted.
                CashDataManager.GetInstance();
                EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA);
                // The payload is checked at once after Emit, so the success event must arrive
                // within the Emit call.
                Assert.NotNull(heard);
                // The event carries the same object the manager keeps.
                Assert.Same(heard, CashDataManager.GetInstance().GetCashData());
                Assert.Equal(500, heard.gold);
                Assert.Equal(10000, heard.exchange_rate);
                Assert.Equal(new[] { 3000, 10000, 50000, 100000 }, heard.list.Select(i => i.gold));
            }
            finally
            {
                // The EventBus is a single shared instance, so the listener is removed even when
                // an assert fails.
                EventBus.GetInstance().RemoveListener(EventDef.LOAD_CASH_DATA_SUCCESS, listener);
            }
        }
    }
}
