// Stand-in for the ad network's SDK (not the SDK): every ad loads at once and plays to the end;
// the banner only prints its state. A test may make videos stop before their end.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class Ads
    {
        internal static bool VideoPlaysToEnd = true;

        public static bool BannerVisible { get; internal set; }

        public static void RequestRewardedVideo(Action<bool> onLoaded) => onLoaded(true);

        public static void ShowRewardedVideo(Action<bool> onFinished)
        {
            Debug.Log("Ads: rewarded video plays");
            onFinished(VideoPlaysToEnd);
        }

        public static void RequestInterstitial(Action<bool> onLoaded) => onLoaded(true);

        public static void ShowInterstitial(Action onClosed)
        {
            Debug.Log("Ads: interstitial plays");
            onClosed();
        }

        public static void ShowBanner()
        {
            BannerVisible = true;
            Debug.Log("Ads: banner shown at the bottom");
        }

        public static void HideBanner()
        {
            BannerVisible = false;
            Debug.Log("Ads: banner hidden");
        }
    }
}
