// Stand-in for AdsManager, the ad manager over AdMob, Unity Ads and Heyzap: no ad network is reached;
// each call prints "ad: " and what it does with the ids it was given. Nobody watches here, so a shown
// interstitial closes at once, as if seen and clicked away.
using System;

public class AdsManager
{
    static AdsManager instance;

    public static AdsManager Instance => instance ??= new AdsManager();

    public bool isinterstitialclicked;

    string bannerId, interstitialId, unityId, heyzapId;
    bool interstitialLoaded;

    public void InitAdmob(string bannerId, string interstitialId)
    {
        this.bannerId = bannerId;
        this.interstitialId = interstitialId;
        Say("AdMob started, banner " + bannerId + ", interstitial " + interstitialId);
    }

    public void LoadInterstitial()
    {
        interstitialLoaded = true;
        Say("interstitial " + interstitialId + " loaded");
    }

    public void InitUnityadd(string gameId)
    {
        unityId = gameId;
        Say("Unity Ads started, game " + gameId);
    }

    public void InitHeyzappadd(string publisherId)
    {
        heyzapId = publisherId;
        Say("Heyzap started, publisher " + publisherId);
    }

    public void ShowSmartBannerAtBottom() => Say("smart banner " + bannerId + " shown at the bottom");

    public void ShowBannerAtBottom() => Say("banner " + bannerId + " shown at the bottom");

    public void ShowInterstitial()
    {
        if (!interstitialLoaded)
        {
            Say("no interstitial loaded to show");
            return;
        }
        Say("interstitial " + interstitialId + " shown and closed");
        isinterstitialclicked = true;
        LoadInterstitial();
    }

    public void ShowHeyzappadd() => Say("Heyzap ad " + heyzapId + " shown");

    public void ShowUnityAdd() => Say("Unity ad " + unityId + " shown");

    static void Say(string what) => Console.WriteLine("ad: " + what);
}
