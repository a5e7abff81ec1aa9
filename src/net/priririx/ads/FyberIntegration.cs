using System;
using UnityEngine;
using AdNetwork;
using net.priririx.zigzag;

namespace net.priririx.ads {
	/// <summary>
	/// Rewarded videos, interstitials and the bottom banner of the ad network.
	/// </summary>
	public class FyberIntegration : MonoBehaviour {

		private static FyberIntegration instance;

		public static FyberIntegration Instance {
			get {
				return instance;
			}
		}

		public bool IsLoadedRewardedVideoAd { get; private set; }

		public bool IsLoadedInterstitial { get; private set; }

		void Awake () {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

		void Start () {
			RequestRewardedVideo ();
			RequestInterstitial ();
			if (!GameResourcesManager.Instance.IsNoAds) {
				Ads.ShowBanner ();
			}
		}

		public void RequestRewardedVideo () {
			Ads.RequestRewardedVideo (loaded => IsLoadedRewardedVideoAd = loaded);
		}

		public void RequestInterstitial () {
			Ads.RequestInterstitial (loaded => IsLoadedInterstitial = loaded);
		}

		/// <summary>
		/// completed gets true when the video was watched to its end; a video not loaded is not watched.
		/// </summary>
		public void ShowRewardedVideoAd (Action<bool> completed) {
			if (!IsLoadedRewardedVideoAd) {
				completed (false);
				return;
			}
			IsLoadedRewardedVideoAd = false;
			Ads.ShowRewardedVideo (completed);
		}

		public void ShowInterstitial () {
			if (IsLoadedInterstitial) {
				IsLoadedInterstitial = false;
				Ads.ShowInterstitial (() => {});
			}
		}

		public void HideBottomBanner () {
			Ads.HideBanner ();
		}
	}
}
