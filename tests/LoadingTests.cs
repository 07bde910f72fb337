/*
 * Runs the loading scene for 1.98 s, then one 0.02 s frame: the interstitial shows and closes only
 * in the two-second frame, and the menu follows.
 */
using Xunit;

public class LoadingTests : Play
{
    [Fact]
    public void AdsStartAndTheInterstitialAfterTwoSecondsLeadsToTheMenu()
    {
        var screens = Run("wait 1.98", "wait 0.02").Split("scene: ");

        Assert.Contains("ad: smart banner", screens[0]);
        Assert.StartsWith("Loading", screens[2]);
        Assert.DoesNotContain("shown and closed", screens[1]);
        Assert.Contains("ad: interstitial ca-app-pub-3940256099942544/1033173712 shown and closed", screens[2]);
        Assert.StartsWith("MainMenu", screens[3]);
    }
}
