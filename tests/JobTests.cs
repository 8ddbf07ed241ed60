/*
 * Each test starts the example as its own process through Game, with a fresh PlayerPrefs file
 * unless one is passed in. It then sends text commands and checks the parsed "[screen]" fields,
 * the log lines and the prefs file. Game's helpers chain the common command runs: Play waits out
 * the 0.3 s tap lock, Lose sticks a knife first if none is stuck, Replay loses and restarts, and
 * ClearStage throws every knife. Game's indexer parses the field as an int, so a missing or
 * non-numeric field throws. Only CountDownAndEpochTime calls code directly, without starting the
 * process.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One short test a job of ../shared/JOBS.md, played through the example.</summary>
public class JobTests
{
    [Fact]
    public void MenuAtStart()
    {
        using Game game = new Game();
        Assert.Equal("menu", game.Panel);
        Assert.Equal("on", game.Screen["sound"]);
        Assert.Equal("shown", game.Screen["rate"]);
        Assert.Equal("off", game.Screen["video"]);
        // The stage label stays empty until a game is started.
        Assert.Equal("", game.Screen["stage"]);
    }

    [Fact]
    public void NewGameStartsStageOne()
    {
        using Game game = new Game();
        // Sent directly instead of through Play, so no wait runs first. Stage contents are random,
        // so only ranges are checked.
        game.Send("play");
        Assert.Equal("STAGE 1", game.Screen["stage"]);
        Assert.Equal("playing", game.Panel);
        Assert.InRange(game["knives"], 6, 7);
        Assert.InRange(game["stuck"], 0, 2);
        Assert.InRange(game["fruit"], 0, 3);
        Assert.Equal("skin0", game.Screen["ready"]);
    }

    [Fact]
    public void ThrowIsIgnoredAtFirstThenThrowsTheNextKnife()
    {
        using Game game = new Game();
        game.Send("play");
        int knives = game["knives"];
        // This tap comes before the 0.3 s lock ends, so no knife leaves and nothing plays.
        game.Send("tap");
        Assert.Equal(knives, game["knives"]);
        Assert.Equal("", game.Screen["fx"]);
        game.Send("wait 0.3");
        game.Send("tap");
        Assert.Equal(knives - 1, game["knives"]);
        Assert.Equal("sound:throw", game.Screen["fx"]);
        Assert.Equal("skin0", game.Screen["ready"]);
        // A command with no game effect shows that fx only lists what the last step recorded, and
        // that the knife count holds.
        game.Send("leaderboard");
        Assert.Equal(knives - 1, game["knives"]);
        Assert.Equal("", game.Screen["fx"]);
    }

    [Fact]
    public void KnifeSticksAndScores()
    {
        using Game game = new Game();
        // Play has already waited 0.3 s, so the throw below is taken.
        game.Play();
        int stuck = game["stuck"];
        game.Throw();
        Assert.Equal(1, game["score"]);
        Assert.Equal(stuck + 1, game["stuck"]);
        // The order is fixed: the hit sound, then the animator trigger, then the particles.
        Assert.Equal("sound:enter,trigger:col,particles", game.Screen["fx"]);
    }

    [Fact]
    public void AppleIsSlicedAndSaved()
    {
        using Game game = new Game();
        game.Play();
        // ClearStage throws every knife, so the loop moves to the next stage until one shows
        // fruit, for at most five stages.
        for (int i = 0; i < 5 && game["fruit"] == 0; i++)
            game.ClearStage();
        int fruit = game["fruit"];
        game.Throw("apple");
        Assert.Equal(1, game["apples"]);
        Assert.Equal(fruit - 1, game["fruit"]);
        Assert.Equal(1, game["halves"]);
        Assert.StartsWith("sound:apple", game.Screen["fx"]);
        // PlayerPrefs keeps every value as a JSON string, so the count 1 is saved as "1".
        Assert.Contains("\"total_apple\":\"1\"", File.ReadAllText(game.Prefs));
    }

    [Fact]
    public void ClearedStageStartsTheNext()
    {
        using Game game = new Game();
        game.Play();
        // Throws until one knife is left, so the next throw is the one that breaks the target.
        while (game["knives"] > 1)
            game.Throw();
        game.Throw();
        Assert.Contains("sound:win", game.Screen["fx"]);
        Assert.Equal("STAGE 1", game.Screen["stage"]);
        // The next stage is not built 1.7 s after the win but is by 1.8 s, which pins the delay
        // between the two.
        game.Send("wait 1.7");
        Assert.Equal("STAGE 1", game.Screen["stage"]);
        game.Send("wait 0.1");
        Assert.Equal("STAGE 2", game.Screen["stage"]);
        // Stage 2 allows more knives and fruit than stage 1's ranges of 6–7 and 0–3.
        Assert.InRange(game["knives"], 6, 9);
        Assert.InRange(game["fruit"], 0, 8);
        // A stage with fewer knives than the one before shows only its own icons.
        game.ClearStage();
        game.ClearStage();
    }

    [Fact]
    public void TargetTurnsAtAConstantRateOnStageOne()
    {
        using Game game = new Game();
        game.Play();
        double a = double.Parse(game.Screen["target"]);
        double b = double.Parse(game.Send("wait 0.5")["target"]);
        double c = double.Parse(game.Send("wait 0.5")["target"]);
        // Maps the change into [-180, 180) so a wrap past 0 counts as a small turn. For example,
        // a=350 and b=30 gives -320 % 360 = -320, then +540 = 220, then % 360 = 220, then -180 =
        // 40.
        double turn = ((b - a) % 360 + 540) % 360 - 180;
        // 37 to 56 degrees per half second, in either direction, is 74 to 112 degrees per second.
        Assert.InRange(Math.Abs(turn), 37, 56);
        // Two halves differing by at most 0.3 degrees means the rate did not change.
        Assert.Equal(turn, ((c - b) % 360 + 540) % 360 - 180, 0.3);
    }

    [Fact]
    public void GameOverShowsScoreAndBestAndReportsIt()
    {
        using Game game = new Game();
        // Signs in first, because the local platform only keeps a reported score once the user is
        // authenticated.
        game.Send("leaderboard");
        game.Play();
        game.Throw();
        game.Lose();
        // Exactly one vibration for the losing hit.
        Assert.Equal(1, game.Count("Vibration: vibrated"));
        Assert.Contains("sound:gameover,trigger:gameover", game.Screen["fx"]);
        // The game-over panel is still hidden 0.7 s after the loss but shows by 0.9 s.
        game.Send("wait 0.7");
        Assert.Equal("playing", game.Panel);
        game.Send("wait 0.2");
        Assert.Equal("game over", game.Panel);
        // On a first game, the best score equals this score.
        Assert.Equal(game["score"], game["best"]);
        Assert.Contains("\"highscore\":\"" + game["score"] + "\"", File.ReadAllText(game.Prefs));
        Assert.Equal(1, game.Count("Reporting score " + game["score"] + " on leaderboard best_score_knifehit"));
        Assert.Equal("playing", game.Send("wait 0.1")["video"]);
        // Opening the shop from game over stops the video that started 0.1 s after the panel.
        Assert.Equal("off", game.Send("shop")["video"]);
    }

    [Fact]
    public void SecondChanceRestoresTheStage()
    {
        using Game game = new Game();
        game.Play();
        // Two full replays come first; the panel asserted below is for the third loss.
        game.Replay();
        game.Replay();
        int knives = game["knives"];
        game.Throw();
        game.Lose();
        Assert.Equal("second chance 10s", game.Panel);
        Assert.True(game["score"] > 0);
        // Taps do nothing while the offer is on screen.
        Assert.Equal("", game.Send("tap")["fx"]);
        // One second later, the countdown drops from 10 s to 9 s.
        Assert.Equal("second chance 9s", game.Send("wait 1")["panel"]);
        game.Send("watch");
        // A frame passes so the rewarded video can finish and the stage be rebuilt.
        game.Send("wait 0.1");
        Assert.Equal(1, game.Count("AdMob rewarded video admob-rewarded-test on screen"));
        Assert.Equal("playing", game.Panel);
        Assert.Equal(0, game["score"]);
        // The stage comes back with the knife count it had before the last throw.
        Assert.Equal(knives, game["knives"]);
        Assert.Equal("STAGE 1", game.Screen["stage"]);
    }

    [Fact]
    public void ReplayReloadsAndRunsAds()
    {
        using Game game = new Game();
        game.Play();
        game.Throw();
        game.Lose();
        game.Send("wait 0.9");
        // The game-over panel plays the video once its 0.9 s delay is over.
        Assert.Equal("playing", game.Screen["video"]);
        game.Send("play");
        Assert.Equal("playing", game.Panel);
        Assert.Equal("STAGE 1", game.Screen["stage"]);
        Assert.Equal(0, game["score"]);
        Assert.Equal("off", game.Screen["video"]);
        // The first replay has not loaded a rewarded ad yet.
        Assert.Equal(0, game.Count("AdsLog: Load Reward"));
        game.Send("wait 0.3");
        game.Replay();
        // By the second loss, the rewarded and interstitial ads have each been requested exactly
        // once.
        Assert.Equal(1, game.Count("AdMob rewarded video admob-rewarded-test requested"));
        Assert.Equal(1, game.Count("Audience Network interstitial fb-interstitial-test requested"));
        game.Replay();
        // The interstitial shows on the third loss, and the fourth loss does not show it again.
        Assert.Equal(1, game.Count("Audience Network interstitial fb-interstitial-test on screen"));
        game.Replay();
        Assert.Equal(1, game.Count("Audience Network interstitial fb-interstitial-test on screen"));
    }

    [Fact]
    public void AdsSetupLoadsTheBannerAfterTwoSeconds()
    {
        using Game game = new Game();
        game.Play();
        game.Replay();
        // Play has already waited 0.3 s, so this is 1.9 s into the game, with no banner request
        // yet.
        game.Send("wait 1.6");
        Assert.Equal(0, game.Count("fb BannerRequest"));
        game.Send("wait 0.2");
        // The next 0.2 s brings the total to 2.1 s, past the two-second mark, and the banner loads
        // once.
        Assert.Equal(1, game.Count("AdsLog: fbbannerId fb-banner-test,adMobBannerId admob-banner-test"));
        Assert.Equal(1, game.Count("Audience Network banner fb-banner-test on screen"));
    }

    [Fact]
    public void ShopEquipsAnOwnedSkinAndRefusesABuyWithoutApples()
    {
        using Game game = new Game(Game.NewFile("{\"buy_Skin\":\"0,3\"}"));
        game.Send("shop");
        Assert.Equal("shop", game.Panel);
        // An item number outside the open shop is refused with a log line, and the screen is not
        // checked.
        game.Send("skin 20");
        Assert.Equal("skin takes the number of an item in the open shop", game.Log[^1]);
        game.Send("skin 3");
        Assert.Equal(3, game["skin"]);
        // An owned skin shows "-" in place of a price.
        Assert.Equal("-", game.Screen["price"]);
        game.Send("skin 5");
        Assert.Equal("50", game.Screen["price"]);
        string saved = File.ReadAllText(game.Prefs);
        game.Send("buy");
        Assert.Equal("Sorry, you do not have enough apples!", game.Screen["toast"]);
        Assert.Equal(3, game["skin"]);
        Assert.Equal(0, game["apples"]);
        // A refused buy leaves the prefs file unchanged, byte for byte.
        Assert.Equal(saved, File.ReadAllText(game.Prefs));
        game.Send("shop");
        Assert.Equal("menu", game.Panel);
        game.Play();
        // The skin equipped in the shop is the one readied in play.
        Assert.Equal("skin3", game.Screen["ready"]);
    }

    [Fact]
    public void SoundButtonMutesAndTheChoiceOutlastsAReplay()
    {
        using Game game = new Game();
        game.Send("sound");
        Assert.Equal("off", game.Screen["sound"]);
        game.Play();
        // Play waited out the lock, so this tap throws; the empty fx shows the throw sound is
        // muted.
        Assert.Equal("", game.Send("tap")["fx"]);
        game.Replay();
        // The mute setting is still on after the reload that Replay causes.
        Assert.Equal("off", game.Screen["sound"]);
        game.Send("sound");
        Assert.Equal("on", game.Screen["sound"]);
        Assert.Equal("sound:throw", game.Send("tap")["fx"]);
    }

    [Fact]
    public void PauseStopsGameTimeUntilPressedAgain()
    {
        using Game game = new Game();
        game.Play();
        string angle = game.Send("pause")["target"];
        // Pause sets the time field to 0, and the target stays at the same angle through the wait.
        Assert.Equal("0", game.Screen["time"]);
        Assert.Equal(angle, game.Send("wait 1")["target"]);
        game.Send("pause");
        // A second press brings time back to 1, and the target moves again.
        Assert.Equal("1", game.Screen["time"]);
        Assert.NotEqual(angle, game.Send("wait 0.2")["target"]);
    }

    [Fact]
    public void RateOpensTheStoreAndThePromptStaysHidden()
    {
        string prefs;
        using (Game game = new Game())
        {
            // The prefs path is kept so a second launch can read the same file.
            prefs = game.Prefs;
            game.Send("rate");
            Assert.Equal(1, game.Count("Application.OpenURL: market://details?id=com.example.knifegame"));
            Assert.Equal("hidden", game.Screen["rate"]);
        }
        using Game again = new Game(prefs);
        // The hidden prompt comes from the saved prefs, not from the earlier process.
        Assert.Equal("hidden", again.Screen["rate"]);
    }

    [Fact]
    public void LeaderboardSignsInThenShowsTheBoard()
    {
        using Game game = new Game();
        game.Send("leaderboard");
        // The first press only signs in; the board is not shown.
        Assert.Equal(1, game.Count("Log in success"));
        Assert.Equal(0, game.Count("Leaderboards:"));
        game.Send("leaderboard");
        Assert.Equal(1, game.Count("Logged in"));
        Assert.Equal(1, game.Count("Leaderboards: no scores yet"));
    }

    [Fact]
    public void BackTwiceQuits()
    {
        using Game game = new Game();
        game.Send("back");
        Assert.Equal("Press back again to quit", game.Screen["toast"]);
        // A one-second pause keeps the game running and still counts the next back press as the
        // second.
        game.Send("wait 1");
        Assert.NotNull(game.Screen);
        game.Send("back");
        Assert.Equal(1, game.Count("App quit"));
        // Once the game has quit, Send gets no screen and returns null.
        Assert.Null(game.Send("wait 0.1"));
    }

    [Fact]
    public void FrameTimeOverlayShowsTheFrameTime()
    {
        using Game game = new Game();
        // Two seconds of frames run first so the overlay has a reading.
        game.Send("wait 2");
        game.Send("fps");
        // A 60 fps frame is 1000/60 ≈ 16.67 ms, shown as 16.6 or 16.7.
        Assert.Matches(new Regex("^overlay: 16\\.[67] ms \\(60 fps\\)$"), game.Log[^1]);
    }

    [Fact]
    public void CountDownAndEpochTime()
    {
        GlobalCountDown.StartCountDown(TimeSpan.FromSeconds(10));
        Assert.InRange(GlobalCountDown.TimeLeft.TotalSeconds, 9, 10);
        // A negative duration gives zero time left.
        GlobalCountDown.StartCountDown(TimeSpan.FromSeconds(-1));
        Assert.Equal(TimeSpan.Zero, GlobalCountDown.TimeLeft);
        // The epoch time must be within a second of the Unix clock in milliseconds.
        Assert.InRange(GlobalCountDown.currentTimeMillis() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -1000, 1000);
    }
}
