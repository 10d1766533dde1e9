/*
 * Map button that, outside Neverland, shows a dialog of stars earned against the stars available
 * so far and, inside Neverland, opens the theme UI; both paths send an analytics hit first.
 */
using Welrinor;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;
using WelrinorFire;

public class StarThemeButton : CancelAutoPlayButton
{
    protected override void OnClick()
    {
        base.OnClick();

        if (!GlobalData.IsNeverlandActive)
        {
            ShowTotalStar();
        }
        else
        {
            ShowThemeUI();
        }
    }

    void ShowTotalStar()
    {
        WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapStar");

        int totalStars = LevelPlayerPrefs.GetTotalStars();

        int currentLevel = UnlockManager.Instance.MaxLevelUnlocked;
        // Rounds the highest unlocked level up to a block of 20 and multiplies by 60: level 25
        // gives (24 / 20 + 1) * 60 = 120, while level 20 gives 60.
        currentLevel = ((currentLevel - 1) / 20 + 1) * 60;
        string starStr = totalStars + "/" + currentLevel;

        starStr = string.Format("\n<size=60><color=#FACF00FF>{0}</color></size>\n", starStr);

        // For right-to-left languages the whole formatted star text is reversed, markup included.
        if(TextStrings.IsRTL)
        {
            starStr = starStr.Reverse();
        }

        PopupCanvas.Instance.ShowFBPopup("TotalStarButton");

        WelrinorDialog.Instance.Show(
            string.Format(TextStrings.Get(rowIds.ID_EARNED_STARS_TEXT), starStr) + TextStrings.Get(rowIds.ID_EARNED_STARS_TEXT_NEW), 
            TextStrings.Get(rowIds.ID_EARNED_STARS), 
            null, 
            true,
            WelrinorSingletonSafe<SpriteLoader>.Instance.iconStarPopUp,
            TweenMe.ShowEffect.Scale0to1, 
            WelrinorPivot.None, 
            "earn star2")
        .Closed += (string res) =>
        {
            // The close handler hides the leaderboard plane only if the popup canvas still exists.
            if(PopupCanvas.HasInstance)
                PopupCanvas.Instance.dalmelixLeaderboardPlane.CloseDisable();
        };

    }

    void ShowThemeUI()
    {
        // The event label depends on whether Neverland is enabled.
        WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", WelrinorFireConfig.ENABLE_NEVERLAND ? "MapThemeStar" : "MapTheme");
        WelrinorFirebaseAnalytics.SendButtonHit("Theme", "MapButton");

        WelrinorSingletonSafe<ThemeUI>.Instance.Show();
    }

}
