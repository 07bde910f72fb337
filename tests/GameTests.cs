/*
 * Drives whole levels through typed commands and checks HUD text, PlayerPrefs, time scale, paused
 * audio and printed ad lines. Each test first sets level2 and level3 to 1 in PlayerPrefs.
 * PlayLevel waits three seconds, past the loading interstitial, taps playButton, taps
 * RightButtonEnv level−1 times and taps PlayEnvironment before the given commands. The checks then
 * read the state Engine holds after the last frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    public GameTests()
    {
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("level3", 1);
    }

    // From the start through the area page to the level, then the commands given.
    static string PlayLevel(int level, params string[] then) =>
        Run(new[] { "wait 3", "tap playButton" }.Concat(Enumerable.Repeat("tap RightButtonEnv", level - 1))
            .Append("tap PlayEnvironment").Concat(then).ToArray());

    /// <summary>
    /// Null when no item of that style was drawn in the last frame; SingleOrDefault throws if two
    /// were.
    /// </summary>
    static string Hud(string style) => Engine.drawn.SingleOrDefault(item => item.style.name == style)?.text.Trim();

    /// <summary>
    /// Counts occurrences that don't overlap: a text found twice splits the output into three
    /// parts.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;

    // Play has stopped behind the dialog: its box shown, the HUD gone, time nearly stopped, audio paused.
    static void StoppedBehind(string dialog)
    {
        Assert.True(Shown(dialog));
        Assert.False(Shown("KMP"));
        Assert.Null(Hud("TimeStyle"));
        Assert.Equal(0.001f, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    [Theory]
    [InlineData(1, "True", "0/120", "04:59", "Environment1", 680f, 62f, 315f, 0f)]
    [InlineData(2, "False", "0/220", "09:59", "Environment2", 770f, 60f, 315f, 0f)]
    [InlineData(3, "True", "0/500", "16:39", "Environment2", 1290f, 60f, 385f, 70f)]
    public void LevelStartSetsTargetTimeSceneryAndHud(int level, string musicOn, string points, string time, string scenery, float x, float y, float z, float turned)
    {
        PlayerPrefs.SetString("MusicOn", musicOn);

        var output = PlayLevel(level, "wait 1");

        Assert.Equal(points, Hud("PointStyle"));
        Assert.Equal(time, Hud("TimeStyle"));
        Assert.True(Shown(scenery));
        Assert.False(Shown(scenery == "Environment1" ? "Environment2" : "Environment1"));
        var swapPoint = Find("SwapPoint").transform;
        Assert.Equal((x, y, z, turned), (swapPoint.position.x, swapPoint.position.y, swapPoint.position.z, swapPoint.eulerAngles.y));
        Assert.Equal(level == 1, RenderSettings.skybox?.name == "Skybox");
        Assert.Equal(2, Count(output, "ad: smart banner"));
        Assert.Equal(musicOn != "True", AudioListener.pause);
    }

    [Fact]
    public void ReachingTheTargetCompletesTheLevelAndAddsTheScoreOnce()
    {
        PlayerPrefs.SetFloat("TotalScore", 100);

        // Starting from 100, drift 130 gives 230, and five more seconds behind the dialog leave it
        // at 230, so the score is added once.
        var output = PlayLevel(1, "drift 130", "wait 5");

        StoppedBehind("LevelCompleteDB");
        Assert.Equal(1, Count(output, "ad: Unity ad"));
        Assert.Equal(230, PlayerPrefs.GetFloat("TotalScore"));

        PlayerPrefs.SetFloat("TotalScore", 100);
        // The same 230, less the 200 the rows below put on car 2, leaves 30 after NextLevel.
        PlayLevel(1, "drift 130", "wait 1", "tap NextLevel", "wait 1");

        Assert.Equal(2, PlayerPrefs.GetInt("HighestLevelAchieved"));
        Assert.Equal(30, PlayerPrefs.GetFloat("TotalScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("Selectedlevel"));
        Assert.Equal(2, Application.loadedLevel);
        Assert.EndsWith("/220", Hud("PointStyle"));
        Assert.Equal(1f, Time.timeScale);
    }

    // Next buys the next car when TotalScore pays for it, and moves Selectedlevel on: 1 to 2, 2 to 3, 3 to 1.
    [Theory]
    [InlineData(1, 1, 80, 2, 0, 2)]
    [InlineData(2, 2, 280, 3, 0, 3)]
    [InlineData(3, 3, 300, 4, 0, 1)]
    [InlineData(1, 4, 1080, 5, 0, 2)]
    [InlineData(1, 5, 1480, 6, 0, 2)]
    [InlineData(1, 2, 379, 2, 499, 2)]
    public void NextBuysTheNextCarAndMovesTheLevelOn(int level, int car, float total, int carAfter, float totalAfter, int levelAfter)
    {
        PlayerPrefs.SetInt("HighestLevelAchieved", car);
        PlayerPrefs.SetFloat("TotalScore", total);

        // Each level's drift equals its target, 120, 220 or 500, so the level completes before
        // NextLevel is tapped.
        PlayLevel(level, "drift " + new[] { 120, 220, 500 }[level - 1], "wait 1", "tap NextLevel");

        // The rows imply prices of 200, 500, 800, 1200 and 1600 for cars 2 to 6: 80 plus 120 makes
        // 200, which buys car 2 and leaves 0, while 379 plus 120 makes 499, short of 500, so the
        // last row stays at car 2 and keeps 499.
        Assert.Equal(carAfter, PlayerPrefs.GetInt("HighestLevelAchieved"));
        Assert.Equal(totalAfter, PlayerPrefs.GetFloat("TotalScore"));
        Assert.Equal(levelAfter, PlayerPrefs.GetInt("Selectedlevel"));
    }

    [Fact]
    public void TimeRunningOutEndsTheGameAndAddsTheScoreOnce()
    {
        // wait 301 runs past the five-minute clock, which read 04:59 after one second. The loading
        // scene prints one interstitial line, so the second comes at game over, and TotalScore
        // ends at the drift's 50.
        var output = PlayLevel(1, "drift 50", "wait 301", "wait 5");

        StoppedBehind("GameOverDB");
        Assert.Equal(2, Count(output, "ad: interstitial ca-app-pub-3940256099942544/1033173712 shown"));
        Assert.Equal(50, PlayerPrefs.GetFloat("TotalScore"));
    }

    [Fact]
    public void BackKeyPausesAndResumeGoesOnWhereItWas()
    {
        var output = PlayLevel(1, "wait 10", "key Escape", "wait 1");

        Assert.Equal(1, Count(output, "ad: Unity ad"));
        StoppedBehind("pauseDB");

        PlayLevel(1, "wait 10", "key Escape", "wait 1", "tap ResumeStyle", "wait 0.02");

        Assert.False(Shown("pauseDB"));
        Assert.True(Shown("PauseButton"));
        Assert.Equal(1f, Time.timeScale);
        // Ten seconds off the five-minute clock: the second spent behind the dialog, at scale
        // 0.001, doesn't move it.
        Assert.Equal("04:50", Hud("TimeStyle"));
        Assert.False(AudioListener.pause);
    }

    // Each dialog's Restart reloads the level afresh, and its Menu goes to the menu; only the
    // level-complete dialog's Menu moves the level on.
    [Theory]
    [InlineData("wait 10|key Escape", "RestartStyle", 2, 1)]
    [InlineData("wait 10|key Escape", "MenuStyle", 1, 1)]
    [InlineData("wait 301", "RestartStyle", 2, 1)]
    [InlineData("wait 301", "MenuStyle", 1, 1)]
    [InlineData("drift 120", "RestartStyle", 2, 1)]
    [InlineData("drift 120", "MenuStyle", 1, 2)]
    public void DialogsRestartTheLevelOrGoToTheMenu(string toDialog, string button, int scene, int levelAfter)
    {
        // toDialog can hold several commands split on '|'; after them, each case waits, taps the
        // dialog button and waits again.
        PlayLevel(1, toDialog.Split('|').Concat(new[] { "wait 1", "tap " + button, "wait 1" }).ToArray());

        Assert.Equal(scene, Application.loadedLevel);
        Assert.Equal(levelAfter, PlayerPrefs.GetInt("Selectedlevel"));
        Assert.Equal(1f, Time.timeScale);
        if (scene == 2) Assert.Equal("04:59", Hud("TimeStyle"));
    }
}
