/*
 * Covers app-level behaviour: Facebook sign-up, linking and unlinking, the SDK sample scenes that
 * environment variables select, and pause, resume and quit handling. Tests that set environment
 * variables clear them in finally blocks, so later Play.Fresh or Play.Restart calls start the
 * normal game again.
 */
using System;
using System.Linq;
using Facebook.Unity;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AppTests
{
    [Fact]
    public void FacebookSignsUpLinksAndUnlinks()
    {
        Play.Fresh();
        // The terms have to be accepted before the Facebook button signs up a registered account.
        Play.Do("wait 5", "click AcceptermsofService", "click FacebookLogin", "wait 5");
        Assert.Equal("registered", (string)Play.Db($"Users/{Play.Uid}/UserType"));
        Assert.Equal("player@facebook.test", (string)Play.Db($"Users/{Play.Uid}/Email"));
        Assert.Contains("UserName: Facebook Player", Play.Show());

        Play.Fresh();
        // Signing in through the Facebook button in the sign-up menu links the account, storing
        // the token as FBID and the id as FBUserID.
        Play.Do("wait 5", "click AcceptermsofService", "click OpenSignUp", "click FBSingleButton", "wait 5");
        string uid = Play.Uid;
        Assert.Equal("fb-token-1001", (string)Play.Db($"Users/{uid}/FBID"));
        Assert.Equal("1001", (string)Play.Db($"Users/{uid}/FBUserID"));
        string show = Play.Show();
        Assert.Contains("FacebookLoginText: " + LanguageDictionary.EN["fbconnected"], show);
        Assert.Contains("AvatarFacebook: https://graph.facebook.com/1001/picture", show);

        // The "q" key in the already-connected window unlinks the account: FBID becomes empty and
        // the label goes back to the connect text.
        Play.Do("click OpenFBAlreadyConnected", "key q", "wait 2");
        Assert.Equal("", (string)Play.Db($"Users/{uid}/FBID"));
        Assert.Contains("FacebookLoginText: " + LanguageDictionary.EN["fbconnect"], Play.Show());
        // FacebookLogout also logs the SDK itself out.
        Play.Do("click OpenFBAlreadyConnected", "click FacebookLogout");
        Assert.False(FB.IsLoggedIn);

        // An account that shares no e-mail signs nothing up, and nothing throws.
        Environment.SetEnvironmentVariable("GAME_FB_ACCOUNT", "1002|No Mail");
        try
        {
            Play.Fresh();
            // ExecuteEvents.Click logs a handler's exception rather than throwing it, so a crash
            // can only be seen as a rise in the logged-exception count.
            int errors = Debug.Exceptions.Count;
            Play.Do("wait 5", "click AcceptermsofService", "click OpenSignUp", "click FBSingleButton", "wait 5");
            Assert.Equal(errors, Debug.Exceptions.Count);
            Assert.Equal("anonymous", (string)Play.Db($"Users/{Play.Uid}/UserType"));
        }
        finally { Environment.SetEnvironmentVariable("GAME_FB_ACCOUNT", null); }
    }

    [Fact]
    public void SdkSamplesStartAsTheirOwnScenes()
    {
        try
        {
            // GAME_SCENE makes Fresh start the named sample scene instead of the game.
            Environment.SetEnvironmentVariable("GAME_SCENE", "Pay");
            Play.Fresh();
            Play.Do("type Product: coins100", "click Call Pay");
            Assert.Contains("FB.Canvas.Pay product=coins100 action=purchaseitem quantity=1", Host.Output);
            Assert.Contains("LastResponse: coins100", Play.Show());

            Environment.SetEnvironmentVariable("GAME_SCENE", "Benchmark03");
            // Two runs: spawn kind "0" with GAME_NPC unset expects the default 12 objects, each
            // with a TextMeshPro; kind "1" with GAME_NPC 5 expects 5 objects and no TextMeshPro.
            foreach (var (kind, count) in new[] { ("0", 12), ("1", 5) })
            {
                Environment.SetEnvironmentVariable("GAME_SPAWNTYPE", kind);
                Environment.SetEnvironmentVariable("GAME_NPC", count == 12 ? null : count.ToString());
                // Restart reloads the scene so the new variables take effect.
                Play.Restart();
                Play.Do("wait 0.1");
                Assert.Equal(count, Play.Show().Split('\n').Count(l => l.Trim() == "New Game Object: @"));
                Assert.Equal(kind == "0" ? count : 0, UnityEngine.Object.FindObjectsOfType<TMPro.TextMeshPro>().Length);
            }
        }
        finally
        {
            foreach (var v in new[] { "GAME_SCENE", "GAME_SPAWNTYPE", "GAME_NPC" }) Environment.SetEnvironmentVariable(v, null);
        }
    }

    [Fact]
    public void PauseResumeAndQuit()
    {
        Play.Fresh();
        // After the spin and the five-second wait, the pause freezes the app until resume.
        Play.Do("wait 5", "click AcceptermsofService", "click SpinWheel", "click Spin", "wait 5", "pause");
        var cron = UnityEngine.Object.FindObjectOfType<CronJobManager>();
        Play.Do("resume");
        // The spin restarts a four-hour countdown, so after resuming it must lie within 30 seconds
        // below 4 × 3600 = 14400.
        Assert.InRange(cron.SecondsLeftto4Hours, 4 * 3600 - 30, 4 * 3600);

        Play.Do("click TrainingTile", "wait 9");
        int before = int.Parse(GameObject.Find("MyCountdownTimer").GetComponent<Text>().text);
        Play.Do("pause");
        // Moving pauseTime back by 20 seconds makes the pause look 20 seconds long, so the game
        // clock has to drop by about that much, between 19 and 22.
        User.Instance.pauseTime = User.Instance.pauseTime.AddSeconds(-20);
        Play.Do("resume");
        Assert.InRange(int.Parse(GameObject.Find("MyCountdownTimer").GetComponent<Text>().text), before - 22, before - 19);

        // Commands.Run returns false for "quit", and the OnApplication handlers must log no
        // exceptions while it runs.
        Assert.False(Commands.Run("quit", new System.IO.StringWriter()));
        Assert.Empty(UnityEngine.Debug.Exceptions.Where(e => e.StackTrace != null && e.StackTrace.Contains("OnApplication")));
    }
}
