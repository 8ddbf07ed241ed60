/*
 * Drives a Game harness through scripted inputs (Play, Throw, Replay, Lose and text commands sent
 * with Send such as "tap", "wait", "back") and checks stage sizes, winning, the second-chance
 * flow, ad messages, shop saves, quitting and target rotation. Each test builds its own Game in a
 * using block, with saved prefs or remote config supplied at construction through Game.NewFile or
 * Game.Config. The indexer reads numbers, Screen and Panel read shown text, and Count gives how
 * often a message occurred. The rotation test instead steps a TargetRotate component frame by
 * frame through Host.Frame with a chosen frameStep.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void StageCountsFollowTheLevel()
    {
        using Game game = new Game();
        game.Play();
        // Levels 1 to 8 are checked in order, with ClearStage advancing each pass; level 8 raises
        // the knife minimum to 7 and the stuck maximum to 8.
        for (int level = 1; level <= 8; level++)
        {
            // Read before any throw, so the boss checks compare against the starting count.
            int knives = game["knives"];
            if (level == 1)
                Ranges(game, (6, 7), (0, 2), (0, 3));
            else if (level <= 4)
                Ranges(game, (6, 9), (0, 3), (0, 8));
            else if (level == 5)
            {
                // On level 5 the boss label replaces "STAGE 5", the knife count must be 6, 8 or 9,
                // and the stuck and fruit counts must equal it.
                Assert.Equal("BOSS FIGHT", game.Screen["stage"]);
                Assert.Contains(knives, new[] { 6, 8, 9 });
                Assert.Equal(knives, game["stuck"]);
                Assert.Equal(knives, game["fruit"]);
                int score = game["score"];
                // One boss throw must add 2 to the score, so a score of 10 becomes 12.
                game.Throw();
                Assert.Equal(score + 2, game["score"]);
            }
            else
                Ranges(game, (level == 8 ? 7 : 6, 14), (0, level == 8 ? 8 : 3), (0, 8));
            if (level != 5)
                Assert.Equal("STAGE " + level, game.Screen["stage"]);
            game.ClearStage();
        }
    }

    /// <summary>
    /// Assert.InRange includes both bounds, so (0, 2) accepts 0, 1 and 2.
    /// </summary>
    static void Ranges(Game game, (int low, int high) knives, (int low, int high) stuck, (int low, int high) fruit)
    {
        Assert.InRange(game["knives"], knives.low, knives.high);
        Assert.InRange(game["stuck"], stuck.low, stuck.high);
        Assert.InRange(game["fruit"], fruit.low, fruit.high);
    }

    [Fact]
    public void StageIsWonOnlyWithEveryKnifeInTheTarget()
    {
        using Game game = new Game();
        game.Play();
        // All but the last knife are thrown, and the last goes through a raw "tap".
        while (game["knives"] > 1)
            game.Throw();
        game.Send("tap");
        Assert.Equal(0, game["knives"]);
        // With no knives left, a further tap must give no effects.
        Assert.Equal("", game.Send("tap")["fx"]);
        game.Send("wait 2");
        // Two seconds after the last throw the stage has not advanced; the win sound is expected
        // only once "hit target" is sent.
        Assert.Equal("STAGE 1", game.Screen["stage"]);
        Assert.Contains("sound:win", game.Send("hit target")["fx"]);
    }

    [Fact]
    public void SecondChanceIsOfferedOncePerGameAndEndsOnSkipOrCountdown()
    {
        using Game game = new Game();
        game.Play();
        game.Replay();
        game.Replay();
        // The offer is accepted with "watch"; a second loss in the same game shows no offer, so
        // the panel stays "playing" and turns to game over within 0.9 s.
        game.Lose();
        game.Send("watch");
        game.Send("wait 0.3");
        game.Lose();
        Assert.Equal("playing", game.Panel);
        Assert.Equal("game over", game.Send("wait 0.9")["panel"]);

        game.Play();
        game.Lose();
        // A new game offers it again, and skipping ends the game at once.
        Assert.Equal("game over", game.Send("skip")["panel"]);

        game.Play();
        game.Lose();
        // The countdown still shows 1s at 9.9 s, closes by 10.1 s, and game over follows within a
        // further 0.8 s.
        game.Send("wait 9.9");
        Assert.Equal("second chance 1s", game.Panel);
        game.Send("wait 0.2");
        Assert.Equal("playing", game.Panel);
        Assert.Equal("game over", game.Send("wait 0.8")["panel"]);
    }

    [Fact]
    public void InterstitialGapIsKeptAcrossARestart()
    {
        // The saved time_show_ads is the current time, so across three replays two ad checks are
        // logged but no interstitial appears.
        long shown = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        using Game game = new Game(Game.NewFile("{\"time_show_ads\":\"" + shown + "\"}"));
        game.Play();
        for (int i = 0; i < 3; i++)
            game.Replay();
        Assert.Equal(2, game.Count("AdsLog: check to show inter"));
        Assert.Equal(0, game.Count("interstitial fb-interstitial-test on screen"));
    }

    [Fact]
    public void UnfetchableRemoteConfigLeavesTheAdSwitchesOff()
    {
        using Game game = new Game(config: Game.NewFile());
        game.Play();
        game.Replay();
        game.Send("wait 2.5");
        // Once the fetch fails, the reward stays disabled and no ad is requested.
        Assert.Equal(1, game.Count("Fetch failed for unknown reason"));
        game.Replay();
        Assert.Equal(1, game.Count("AdsLog: Load Reward, enable reward =false"));
        Assert.Equal(0, game.Count("requested"));
    }

    [Fact]
    public void BannerComesFromTheChosenNetworkAndFallsBackToAdMob()
    {
        // With fb_bannerID overridden, the Audience Network banner fails and the top AdMob banner
        // is shown instead; with adsCat "admob" only an AdMob request is made.
        using (Game game = new Game(config: Game.Config(("fb_bannerID", ""))))
        {
            game.Play();
            game.Replay();
            game.Send("wait 2");
            Assert.Equal(1, game.Count("AdsLog: FB banner load error 1"));
            Assert.Equal(1, game.Count("AdMob banner (Top) admob-banner-test on screen"));
        }
        using (Game game = new Game(config: Game.Config(("adsCat", "admob"))))
        {
            game.Play();
            game.Replay();
            game.Send("wait 2");
            Assert.Equal(1, game.Count("AdsLog: admob BannerRequest"));
            Assert.Equal(0, game.Count("Audience Network banner"));
        }
    }

    [Fact]
    public void BuyTakesTheApplesAndKeepsTheSkin()
    {
        using Game game = new Game(Game.NewFile("{\"total_apple\":\"100\"}"));
        Assert.Equal(100, game["apples"]);
        game.Send("shop");
        game.Send("skin 5");
        game.Send("buy");
        // Skin 5 costs 50 here: 100 apples leave 50, the price shows "-", and the prefs file lists
        // skins 0 and 5.
        Assert.Equal(50, game["apples"]);
        Assert.Equal(5, game["skin"]);
        Assert.Equal("-", game.Screen["price"]);
        string saved = File.ReadAllText(game.Prefs);
        Assert.Contains("\"buy_Skin\":\"0,5\"", saved);
        Assert.Contains("\"total_apple\":\"50\"", saved);
    }

    [Fact]
    public void QuitWindowRunsOutAfterTwoSeconds()
    {
        using Game game = new Game();
        game.Send("back");
        game.Send("wait 5");
        // After 5 s the window has closed, so this back shows the toast again; the next back, one
        // second later, quits.
        game.Send("back");
        Assert.Equal(2, game.Count("Toast: Press back again to quit"));
        Assert.Equal(0, game.Count("App quit"));
        game.Send("wait 1");
        game.Send("back");
        Assert.Equal(1, game.Count("App quit"));
    }

    [Fact]
    public void TargetRotationModes()
    {
        TargetRotate rotate = new GameObject("target").AddComponent<TargetRotate>();
        float[] Turns(int mode, int frames)
        {
            rotate.RotateIndex = mode;
            rotate.time = 0;
            float[] turns = new float[frames];
            for (int i = 0; i < frames; i++)
            {
                float before = rotate.transform.localRotation.eulerAngles.z;
                Host.Frame();
                // Each per-frame z change is folded into [-180, 180), so a raw change of -359
                // becomes (-359 + 540) % 360 - 180 = 1.
                turns[i] = ((rotate.transform.localRotation.eulerAngles.z - before) % 360 + 540) % 360 - 180;
            }
            return turns;
        }
        Host.Frame();
        rotate.StartValue(8, 2, 1);
        // Mode 1: 100 degrees a second in its first 8 s cycle at any frame rate, then eased to 50 to 100.
        Host.frameStep = 1f / 30;
        // At 1/30 s frames each turn must be 100/30 ≈ 3.333 degrees.
        float[] halfRate = Turns(1, 3);
        Host.frameStep = 1f / 60;
        Assert.All(halfRate, t => Assert.Equal(100f / 30, t, 3));
        float[] steady = Turns(1, 600);
        // 470 frames at 1/60 s span about 7.83 s, inside the first cycle; the last frame, at 10 s,
        // must fall between 50/60 and 100/60.
        Assert.All(steady[..470], t => Assert.Equal(100f / 60, t, 3));
        Assert.InRange(steady[^1], 50f / 60 - 0.001f, 100f / 60 + 0.001f);
        // Mode 2: slows down and speeds up again without reversing.
        float[] pulse = Turns(2, 480);
        Assert.All(pulse, t => Assert.True(t >= -0.001f));
        // Frame 0 turns more than 0.8 degrees and frame 120, at 2 s, nearly stops.
        Assert.True(pulse[120] < 0.01f && pulse[0] > 0.8f);
        // Mode 3: reverses twice a period.
        float[] swing = Turns(3, 480);
        // The turn is positive at the start, negative at 4 s and positive again at frame 479.
        Assert.True(swing[0] > 0.8f && swing[240] < -0.8f && swing[479] > 0.8f);
    }
}
