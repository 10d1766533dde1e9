/*
 * Map theme button: after the base click handling, it sends analytics hits to Google Analytics and
 * Firebase, then opens the ThemeUI singleton.
 */
using Welrinor;
using WelrinorFire;
using UnityEngine;

public class ThemeButton : CancelAutoPlayButton
{
    protected override void OnClick()
    {
        base.OnClick();
        // The Google Analytics label depends on the ENABLE_NEVERLAND config flag.
        WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", WelrinorFireConfig.ENABLE_NEVERLAND ? "MapThemeStar" : "MapTheme");
        WelrinorFirebaseAnalytics.SendButtonHit("Theme", "MapButton");
        ThemeUI.Instance.Show();
    }
}
