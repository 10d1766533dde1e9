/*
 * On each updater tick while a Crown Rush event is live, writes the time left until the event ends
 * into the label. If the event is live but its UI may not be shown, it hides the play popup and
 * reinitializes the manager. When no event is live it does nothing.
 */
using System;
using Welrinor;
using UnityEngine;

public class CrownRushTimer : WelrinorUpdater
{
    public WelrinorText CrownRushTimerText;
    public CrownRushUI CrownRushUI;
    
    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();
        if (CrownRushManager.Instance.IsCrownRushLive())
        {
            if (CrownRushManager.Instance.CanShowUI())
            {
                TimeSpan timeSpan = CrownRushManager.Instance.GetCrownRushEndTime() - UnbiasedTime.Instance.UtcNow();
                // The current time is read again here, so the end can pass after IsCrownRushLive
                // checked. In that case the label shows dashes and the UI is refreshed.
                if (timeSpan.TotalSeconds > 0)
                {
                    CrownRushTimerText.Set(timeSpan.ToWelrinorString());
                }
                else
                {
                    CrownRushTimerText.Set("--:--:--");
                    CrownRushUI.RefreshUI();
                }
            }
            else
            {
                CrownRushUI.SetPlayPopup(false);
                CrownRushManager.Instance.Initialize();
            }
        }
    }
}
