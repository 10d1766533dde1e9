using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The game's side of the ad network: rewarded videos, and whether ads show at all (once the
    /// network has started).
    /// </summary>
    public class AdvManager : WelrinorSingleton<AdvManager>
    {
        private Action onRewarded;

        protected override void Awake()
        {
            base.Awake();
            if (this != Instance)
            {
                return;
            }
            GoogleMobileAd.Init();
            GoogleMobileAd.OnRewarded += Rewarded;
            GoogleMobileAd.LoadRewardedVideo();
        }

        public bool CanShowAds()
        {
            return GoogleMobileAd.IsInited;
        }

        /// <summary>
        /// Whether a video is ready; with load, asks the network for one when none is.
        /// </summary>
        public bool HasRewardedVideo(bool load)
        {
            if (!GoogleMobileAd.IsRewardedVideoReady && load)
            {
                GoogleMobileAd.LoadRewardedVideo();
            }
            return GoogleMobileAd.IsRewardedVideoReady;
        }

        /// <summary>
        /// Plays a video; onRewarded runs once it was watched to the end.
        /// </summary>
        public void ShowRewardedVideo(Action onRewarded)
        {
            if (!HasRewardedVideo(true))
            {
                Debug.Log("Ads: no rewarded video ready");
                return;
            }
            this.onRewarded = onRewarded;
            GoogleMobileAd.ShowRewardedVideo();
        }

        private void Rewarded()
        {
            Action rewarded = onRewarded;
            onRewarded = null;
            if (rewarded != null) rewarded();
        }
    }
}
