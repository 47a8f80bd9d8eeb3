// Stand-in for the Google Mobile Ads plug-in: an ad-service stand-in; loading makes an interstitial ready, showing logs it.
using UnityEngine;

public static class GoogleMobileAd
{
    public static bool IsInited { get; private set; }
    public static bool IsInterstitialReady { get; private set; }
    public static int InterstitialsShown { get; private set; }

    public static void Init()
    {
        IsInited = true;
        Debug.Log("GoogleMobileAd: initialised");
    }

    public static void StartInterstitialAd()
    {
        Debug.Log("GoogleMobileAd: interstitial started");
    }

    public static void LoadInterstitialAd()
    {
        // The interstitial is ready at once here, but a real one is ready only once its ad request
        // has loaded.
        IsInterstitialReady = true;
    }

    public static void ShowInterstitialAd()
    {
        Debug.Log("GoogleMobileAd: interstitial shown");
        IsInterstitialReady = false;
        InterstitialsShown++;
    }

    static void ResetStatics()
    {
        IsInited = false;
        IsInterstitialReady = false;
        InterstitialsShown = 0;
    }
}
