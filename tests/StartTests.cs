/*
 * Starts the game and checks what it shows first. The default start on stage one should show the
 * server's figures, a tutorial hand and no sign-in yet. Stage 2 opens the sign-in, and a failing
 * game/info request leads to ErrorUI, whose restart reloads the game. Each test runs its own
 * GameProcess, disposed by using.
 */
using System.Linq;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsOnStageOneWithTheServersFigures()
        {
            using var game = new GameProcess();
            game.Do("wait 5");
            Assert.False(game.Visible("Canvas/LoadingUI"));
            Assert.Equal("500", game.Text("Canvas/numInfo/goldText"));
            Assert.Equal("0", game.Text("Canvas/numInfo/payTicketText"));
            Assert.Equal("≈0.05元", game.Text("Canvas/numInfo/amountText"));
            Assert.Equal("第1关", game.Text("Canvas/GameMenu/levelText"));
            Assert.Equal("x3", game.Text("Canvas/GameMenu/promptBtn/numText"));
            // Two online red envelope buttons, each with a timer.
            Assert.Equal(2, game.Show("Canvas/GameMenu/onlineREGroup").Count(l => l.EndsWith("/timerText") || l.Contains("/timerText \"")));
            Assert.True(game.Visible("Canvas/GameMenu/btnGroup/insterREBtn"));
            Assert.True(game.Visible("Canvas/GameMenu/btnGroup/doudouBtn"));
            var centres = game.Centres("Canvas/GameMenu/ModelPrefab(Clone)");
            // Stage one starts with three parts holding four tiles in all.
            Assert.Equal(3, centres.Keys.Count(k => k.EndsWith("/part1") || k.EndsWith("/part2") || k.EndsWith("/part3")));
            Assert.Equal(4, centres.Keys.Count(k => k.Contains("/tile")));
            Assert.True(game.Visible("Canvas/HelpUI/hand"));
            // The tutorial comes first: the sign-in waits until it is over.
            Assert.False(game.Visible("Canvas/DailySignInUI"));
        }

        [Fact]
        public void PastTheTutorialTheUnsignedDayOpensTheSignIn()
        {
            // Stage 2 is past the tutorial, so no hand is shown and the unsigned day opens the
            // sign-in.
            using var game = new GameProcess(settings: new { player = new { stage = 2 } });
            game.Do("wait 5");
            Assert.Equal("第2关", game.Text("Canvas/GameMenu/levelText"));
            Assert.False(game.Visible("Canvas/HelpUI/hand"));
            Assert.True(game.Visible("Canvas/DailySignInUI"));
        }

        [Fact]
        public void AFailedRequestOpensErrorUIWhoseRestartReloads()
        {
            using var game = new GameProcess(settings: new { failing_routes = new[] { "game/info" } });
            game.Do("wait 2");
            Assert.True(game.Visible("Canvas/ErrorUI"));
            game.Do("tap Canvas/ErrorUI/restartBtn");
            game.Do("wait 2");
            // Two Awake lines mean the restart reloaded once; game/info still fails, so ErrorUI
            // opens again.
            Assert.Equal(2, game.Log.Split('\n').Count(l => l.StartsWith("---------------------------Awake")));
            Assert.True(game.Visible("Canvas/ErrorUI"));
        }
    }
}
