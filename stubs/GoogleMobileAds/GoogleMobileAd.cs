// Stand-in for the ad network plug-in (GoogleMobileAd, rewarded video). No ad is ever filled: only a
// test's own call to FillRewardedVideo makes one ready; showing a ready ad plays it to its end
// (OnRewarded, then OnRewardedVideoAdClosed).
using System;
using UnityEngine;

public static class GoogleMobileAd
{
    public static event Action OnRewardedVideoLoaded;
    public static event Action OnRewardedVideoAdClosed;
    public static event Action OnRewarded;

    public static bool IsInited { get; private set; }
    public static bool IsRewardedVideoReady { get; private set; }

    static GoogleMobileAd() => Engine.resetHooks.Add(() =>
    {
        IsInited = IsRewardedVideoReady = false;
        OnRewardedVideoLoaded = OnRewardedVideoAdClosed = OnRewarded = null;
    });

    public static void Init() => IsInited = true;

    /// <summary>Asks the network for an ad; the stand-in's network has none.</summary>
    public static void LoadRewardedVideo() => Debug.Log("Ads: rewarded video requested, no fill");

    public static void ShowRewardedVideo()
    {
        if (!IsRewardedVideoReady) return;
        IsRewardedVideoReady = false;
        OnRewarded?.Invoke();
        OnRewardedVideoAdClosed?.Invoke();
    }

    /// <summary>A test's own call: an ad arrives and is ready to be watched.</summary>
    public static void FillRewardedVideo()
    {
        IsRewardedVideoReady = true;
        OnRewardedVideoLoaded?.Invoke();
    }
}
