/*
 * Checks the timed scene hand-offs and the TimerManager. The scene tests compare the "scene:"
 * lines, with the time prefix cut off by Play.Lines, or they read that prefix with Play.TimeOf.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    [Fact]
    public void LogoLoadsTheTitleAfterTenSeconds()
    {
        string output = Play.Run("1_Logo", "wait 9.9");
        Assert.DoesNotContain("scene: 2_Title", output);
        // Nothing has loaded by 9.9 s; 0.2 s more crosses the ten-second mark.
        output += Play.Then("wait 0.2");
        Assert.Equal(new[] { "scene: 1_Logo", "scene: 2_Title" }, Play.Lines(output));
    }

    [Fact]
    public void TitleStartsOnAButtonAfterItsDelay()
    {
        string output = Play.Run("2_Title", "wait 3.1\npress\nwait 0.1");
        Assert.Equal(new[] { "scene: 2_Title", "sound: title_start", "scene: 3_Loading" }, Play.Lines(output));
    }

    [Fact]
    public void TitleIgnoresAPressBeforeItsDelay()
    {
        string output = Play.Run("2_Title", "wait 1\npress\nwait 5");
        Assert.Equal(new[] { "scene: 2_Title" }, Play.Lines(output));
    }

    [Fact]
    public void LoadingLoadsTheGameAfterFourSeconds()
    {
        string output = Play.Run("3_Loading", "wait 4.1");
        Assert.Contains("scene: 4_Ingame", output);
        // TimeOf takes the time of the first matching line, and precision 1 compares both values
        // rounded to one decimal.
        Assert.Equal(4.0f, Play.TimeOf(output, "scene: 4_Ingame"), 1);
    }

    [Fact]
    public void ThanksScreenReturnsToTheLogoAfterNinePointTwoSeconds()
    {
        string output = Play.Run("5_Thxforplaying", "wait 9.5");
        Assert.Equal(9.2f, Play.TimeOf(output, "scene: 1_Logo"), 1);
    }

    [Fact]
    public void TimersFollowGameTimeAndPauseWithTimeScale()
    {
        Play.Run("1_Logo");
        var timers = new TimerManager();
        timers.StartTimer("Camera");
        Engine.Run(1.5f);
        Assert.Equal(1.5f, timers.GetTimer("Camera"), 2);

        timers.StartTimer("Camera");
        Assert.Equal(0f, timers.GetTimer("Camera"));

        // With timeScale at zero, a second of engine time leaves the restarted timer at zero;
        // timeScale is set back to 1 for the rest of the test.
        Time.timeScale = 0f;
        Engine.Run(1f);
        Assert.Equal(0f, timers.GetTimer("Camera"));
        Time.timeScale = 1f;

        // An unknown name can be reset and reads zero; a removed timer also reads zero and does
        // not advance.
        timers.ResetTimer("Unknown");
        Assert.Equal(0f, timers.GetTimer("Unknown"));
        timers.RemoveTimer("Camera");
        Engine.Run(1f);
        Assert.Equal(0f, timers.GetTimer("Camera"));
    }
}
