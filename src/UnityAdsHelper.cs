using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's side of the ad service: the menu banner, interstitials, and rewarded videos with a
/// cooldown between views.
/// </summary>
public class UnityAdsHelper
{
    public static int AD_POS_BOTM = 1;
    public static int AD_TYPE_BANNER = 0;

    private const string GameId = "hunting-game";

    /// <summary>
    /// Seconds after a rewarded video before the next one.
    /// </summary>
    private const int CoolingDownSeconds = 1800;

    private static void Init()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(GameId);
        }
    }

    /// <summary>
    /// No banner or interstitial once the player has paid for anything (PlayerDataManager.ReadAddFree).
    /// </summary>
    public static void ShowBanner(int position, int adType)
    {
        if (PlayerDataManager.ReadAddFree() || adType != AD_TYPE_BANNER)
        {
            return;
        }
        Init();
        Advertisement.Banner.SetPosition(position == AD_POS_BOTM ? BannerPosition.BOTTOM_CENTER : BannerPosition.TOP_CENTER);
        Advertisement.Banner.Show("banner");
    }

    public static void ShowInterstitial()
    {
        if (PlayerDataManager.ReadAddFree())
        {
            return;
        }
        Init();
        Advertisement.Show("video", null);
    }

    /// <summary>
    /// onFinished runs only for a video watched to its end, and only once the cooldown is over.
    /// </summary>
    public static void ShowVideoAd(Action onFinished)
    {
        if (!IsCoolingDownOver())
        {
            return;
        }
        Init();
        ShowOptions options = new ShowOptions();
        options.resultCallback = delegate(ShowResult result)
        {
            if (result == ShowResult.Finished && onFinished != null)
            {
                onFinished();
            }
        };
        Advertisement.Show("rewardedVideo", options);
    }

    public static bool IsCoolingDownOver()
    {
        return GetCoolingDownLeft() <= TimeSpan.Zero;
    }

    /// <summary>
    /// The time left as hh:mm:ss.
    /// </summary>
    public static string GetCoolingDownTime()
    {
        TimeSpan left = GetCoolingDownLeft();
        return string.Format("{0:D2}:{1:D2}:{2:D2}", left.Hours, left.Minutes, left.Seconds);
    }

    private static TimeSpan GetCoolingDownLeft()
    {
        long lastWatch = long.Parse(PlayerPrefs.GetString("LastWatchTime", "0"));
        return new DateTime(lastWatch, DateTimeKind.Utc).AddSeconds(CoolingDownSeconds) - DateTime.UtcNow;
    }

    public static void SetLastWatchTime()
    {
        PlayerPrefs.SetString("LastWatchTime", DateTime.UtcNow.Ticks.ToString());
    }

    public static void ToastText(string text)
    {
        SingletonDontDestoryUnity<GameManger>.Instance.Toatast(text);
    }
}
