using System;

/// <summary>
/// The game's side of the ad service: the menu banner, interstitials, and rewarded videos with a
/// cooldown between views.
/// </summary>
public class UnityAdsHelper
{
    public static int AD_POS_BOTM;
    public static int AD_TYPE_BANNER;

    public static void ShowBanner(int position, int adType)
    {
        throw new NotImplementedException();
    }

    public static void ShowInterstitial()
    {
        throw new NotImplementedException();
    }

    public static void ShowVideoAd(Action onFinished)
    {
        throw new NotImplementedException();
    }

    public static bool IsCoolingDownOver()
    {
        throw new NotImplementedException();
    }

    public static string GetCoolingDownTime()
    {
        throw new NotImplementedException();
    }

    public static void SetLastWatchTime()
    {
        throw new NotImplementedException();
    }

    public static void ToastText(string text)
    {
        throw new NotImplementedException();
    }
}
