/*
 * A button that, once the highest unlocked level reaches 5000, runs the base click and opens a
 * dialog saying every level is completed. Below that level a click does nothing. The dialog adds a
 * countdown when the configured new-levels time is still in the future.
 */
using System;
using UnityEngine;
using Welrinor;
using static TweenMe;

public class ComingSoonButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        if ( WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 5000)
        {
            base.OnClick();
            ShowComingSoonDialog();
        }
    }
    
    public static void ShowComingSoonDialog()
    {
        // Starts as a single space, so a countdown is kept apart from the message text; when the
        // time has passed, only the space is appended.
        string time = " ";
        DateTime newLevelsTime = Welrinor.WelrinorSingleton<ConfigDownloader>.Instance.config.setting.NewLevelsTime;
        if (newLevelsTime > DateTime.UtcNow)
        {
            time += newLevelsTime.Subtract(DateTime.UtcNow).ToWelrinorString();
        }
        
        WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_ALL_LEVELS_COMPLETED) + time,  TextStrings.Get(Google2u.Localization.rowIds.ID_THANK_YOU) + "!",
            null , true, WelrinorSingletonSafe<SpriteLoader>.Instance.others.comingSoon, ShowEffect.Scale0to1, WelrinorPivot.None, string.Empty,true);
    }
}
