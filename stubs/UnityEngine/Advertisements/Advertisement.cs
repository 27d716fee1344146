// Stand-in for the Unity Ads service (UnityEngine.Advertisements): a shown ad plays blank to its
// end at once; banners and shown ads are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public enum BannerPosition
    {
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
        CENTER
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What was shown, in order: "show PLACEMENT", "banner PLACEMENT POSITION".</summary>
        public static List<string> Shown = new List<string>();

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
        }

        /// <summary>Not initialized, the ad fails; else it is watched to its end.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (isInitialized)
            {
                Shown.Add("show " + placementId);
                result = ShowResult.Finished;
            }
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }

        public static class Banner
        {
            private static BannerPosition position = BannerPosition.BOTTOM_CENTER;

            public static void SetPosition(BannerPosition bannerPosition)
            {
                position = bannerPosition;
            }

            public static void Show(string placementId)
            {
                Shown.Add("banner " + placementId + " " + position);
            }
        }
    }
}
