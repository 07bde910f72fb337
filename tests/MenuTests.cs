/*
 * Drives the menu from a fresh save, via Run typing commands, and checks the cars, the area page,
 * the sound buttons, the share and developer links, the control choice and the exit dialog. Each
 * test starts from a fresh save, but PlayerPrefs carry over between Run calls within one test. So
 * a later Run in a test starts from what the earlier one saved. Checks read object activity, label
 * text, saved prefs, statics and the printed output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// Reads the text of the UILabel on the one object with that name. Find throws if no object, or
    /// more than one, has that name.
    /// </summary>
    static string Label(string name) => Find(name).GetComponent<UILabel>().text;

    /// <summary>
    /// Lists the names of active objects whose names begin with Car, so a one-element result means
    /// a single car is on show.
    /// </summary>
    static string[] CarsShown() => Engine.objects.Where(o => o.activeSelf && o.name.StartsWith("Car")).Select(o => o.name).ToArray();

    [Fact]
    public void ShowroomShowsOneCarAtATimeAndSavesTheChoice()
    {
        PlayerPrefs.SetInt("HighestLevelAchieved", 2);
        PlayerPrefs.SetFloat("TotalScore", 350);

        // Two right taps and one left tap leave a net one step right. The asserts expect Car2 to
        // be shown, playable and not locked, with Count saved as 1.
        Run("wait 3", "tap RightButton", "tap RightButton", "tap LeftButton");

        Assert.Equal(new[] { "Car2" }, CarsShown());
        Assert.True(Shown("playButton"));
        Assert.False(Shown("Locked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Count"));
        Assert.Equal("$ 350", Label("score"));
    }

    [Theory]
    [InlineData(1, "$ 200")]
    [InlineData(2, "$ 500")]
    [InlineData(3, "$ 800")]
    [InlineData(4, "$ 1200")]
    [InlineData(5, "$ 1600")]
    public void ALockedCarShowsTheLockAndItsPrice(int car, string price)
    {
        // For example, car = 3 gives "wait 3" followed by three RightButton taps, from a save with
        // nothing unlocked.
        Run(new[] { "wait 3" }.Concat(Enumerable.Repeat("tap RightButton", car)).ToArray());

        Assert.True(Shown("Locked"));
        Assert.False(Shown("playButton"));
        Assert.Equal(price, Label("Unlock"));
    }

    [Fact]
    public void ArrowsAreHiddenAtTheEnds()
    {
        Run("wait 3");
        Assert.False(Shown("LeftButton"));
        Assert.True(Shown("RightButton"));

        // One of the six taps finds no RightButton, yet Car6 is still reached. This shows the
        // arrow is hidden once the last car is on show.
        var output = Run(new[] { "wait 3" }.Concat(Enumerable.Repeat("tap RightButton", 6)).ToArray());
        Assert.Contains("nothing to tap called RightButton", output);
        Assert.Equal(new[] { "Car6" }, CarsShown());
        Assert.False(Shown("RightButton"));
        Assert.True(Shown("LeftButton"));

        Run("wait 3", "tap playButton");
        Assert.False(Shown("LeftButtonEnv"));
        Assert.True(Shown("RightButtonEnv"));
    }

    [Theory]
    [InlineData("maybe", "True", false)]
    [InlineData("False", "False", true)]
    public void MusicOnOtherThanTrueOrFalseStartsAsTrue(string stored, string started, bool paused)
    {
        PlayerPrefs.SetString("MusicOn", stored);

        Run("wait 3");

        Assert.Equal(started, PlayerPrefs.GetString("MusicOn"));
        Assert.Equal(paused, AudioListener.pause);
    }

    [Fact]
    public void SoundButtonsFlipMusicOnAndTheClickSound()
    {
        // Turning music off is saved, so the Run at 82 starts muted and its Escape plays no click.
        // The Run at 84 turns music back on.
        Run("wait 3", "tap SoundOnButton");
        Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
        Assert.True(AudioListener.pause);
        Assert.True(Shown("SoundOffButton"));
        Assert.False(Shown("SoundOnButton"));

        Assert.DoesNotContain("sound: click", Run("wait 3", "key Escape"));

        Assert.Contains("sound: click", Run("wait 3", "tap SoundOffButton", "key Escape"));
        Assert.Equal("True", PlayerPrefs.GetString("MusicOn"));
    }

    [Fact]
    public void ShareHandsTheTitleAndStoreLinkToTheShareSheet()
    {
        // Single throws unless exactly one printed line starts with "share: ".
        var shared = Run("wait 3", "tap ShareButton").Split('\n').Single(line => line.StartsWith("share: "));

        Assert.Contains(" https://play.google.com/store/apps/details?id=", shared);
    }

    [Fact]
    public void MoreGamesOpensTheDeveloperPage()
    {
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=", Run("wait 3", "tap MoreButton"));
    }

    [Fact]
    public void ControlChoiceShowsTheChosenOnesSelectObject()
    {
        Run("wait 3", "tap Tilt");

        Assert.Equal(1, RCC_MobileButtons.index);
        Assert.True(Shown("TiltSelect"));
        Assert.False(Shown("UIButtonSelect"));
        Assert.False(Shown("SteeringSelect"));
        Assert.True(Shown("UIButton"));
        Assert.True(Shown("Steering"));

        Run("wait 3", "tap Tilt", "tap playButton");
        Assert.False(Shown("TiltSelect"));
        Assert.False(Shown("UIButton"));
    }

    [Fact]
    public void BackKeyOpensTheExitDialogWhoseButtonsSlideUp()
    {
        // Tapping Yes at once misses, because the button has not slid in yet. The dialog stays
        // open.
        var output = Run("wait 3", "key Escape", "tap Yes");
        Assert.Contains("ad: Heyzap ad test-heyzap-publisher shown", output);
        Assert.Contains("Yes is off screen", output);
        Assert.True(Shown("ExitDialog"));

        // After one second both buttons are drawn at y 360.
        Run("wait 3", "key Escape", "wait 1");
        Assert.Equal(360, Engine.drawn.Single(item => item.style.name == "Yes").rect.y);
        Assert.Equal(360, Engine.drawn.Single(item => item.style.name == "No").rect.y);

        Run("wait 3", "key Escape", "wait 1", "tap No");
        Assert.False(Shown("ExitDialog"));
        // A second Escape closes the dialog without quitting.
        Run("wait 3", "key Escape", "key Escape");
        Assert.False(Shown("ExitDialog"));
        Assert.False(Engine.quit);

        Run("wait 3", "key Escape", "wait 1", "tap Yes");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void AreaPageStepsThroughTheAreasAndStartsTheGame()
    {
        // Saving level2 unlocks the second area only.
        PlayerPrefs.SetInt("level2", 1);

        Run("wait 3", "tap playButton", "tap RightButtonEnv");
        Assert.True(Shown("Area2"));
        Assert.True(Shown("PlayEnvironment"));
        Assert.False(Shown("EnvironmentLocked"));
        Assert.Equal(2, PlayerPrefs.GetInt("Selectedlevel"));

        Run("wait 3", "tap playButton", "key Escape");
        Assert.Equal("mainmenu", MainMenu.Status);
        Assert.True(Shown("playButton"));

        // The page starts again at the first area. Playing it saves Selectedlevel 1 and loads
        // scene 2.
        Run("wait 3", "tap playButton", "tap PlayEnvironment");
        Assert.Equal(1, PlayerPrefs.GetInt("Selectedlevel"));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ALockedAreaLeavesSelectedlevelAsItWas()
    {
        PlayerPrefs.SetInt("level2", 1);

        // Two taps reach the third area, which is still locked, so Selectedlevel keeps the 2 set
        // on the second area and no scene loads.
        Run("wait 3", "tap playButton", "tap RightButtonEnv", "tap RightButtonEnv", "tap PlayEnvironment");

        Assert.True(Shown("EnvironmentLocked"));
        Assert.False(Shown("PlayEnvironment"));
        Assert.Equal(2, PlayerPrefs.GetInt("Selectedlevel"));
        Assert.Equal(1, Application.loadedLevel);
    }
}
