/*
 * Updates the tourney countdown texts on every WelrinorUpdate tick and starts a tourney refresh
 * when time runs out. When the tourney timer event reaches one second or less, it shows
 * LoadingPanel, records the start time and calls RefreshTourney. A RewardAvailable event then
 * swaps the tourney popup for the reward popup. If none arrives within 10 seconds, the loading
 * panel and tourney popup are hidden.
 */
using System;
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityEngine.UI;

public class TourneyTimer: WelrinorUpdater
{

    public static event Action TourneyEnded = delegate { };
    public WelrinorText PremiumTimerText;
    public WelrinorText NormalTimerTimerText;
    public TourneyRewardPopupView TourneyRewardPopupView;
    public TourneyPopup TourneyPopup;
    public GameObject LoadingPanel;

    /// <summary>
    /// Null when no refresh is pending; a non-null value both blocks a second RefreshTourney call
    /// and starts the 10 second timeout.
    /// </summary>
    DateTime? LoadingStartingTime;
    private bool IsRefreshed = false;

    private void OnEnable()
    {
        base.OnEnable();
        LoadingStartingTime = null;
        // Removing before adding keeps repeated enables from subscribing OnReward twice.
        DalmelixTourneyManager.RewardAvailable -= this.OnReward;
        DalmelixTourneyManager.RewardAvailable += this.OnReward;
    }

    private void OnDisable()
    {
        base.OnDisable();
        DalmelixTourneyManager.RewardAvailable -= this.OnReward;

    }

    void OnReward()
    {
        LoadingPanel.SetActive(false);
        TourneyPopup.Hide();
        TourneyRewardPopupView.Show();
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();
        if (LoadingStartingTime != null)
        {
            if ((UnbiasedTime.Instance.UtcNow()  - LoadingStartingTime.Value).TotalSeconds > 10)
            {
                LoadingPanel.SetActive(false);
                TourneyPopup.Hide();
                // Clearing it allows a new refresh on a later tick if the timer is still at one
                // second or less.
                LoadingStartingTime = null;
            }
        }

        if (DalmelixTourneyManager.Instance.LocalTourneyData != null && DalmelixTourneyManager.Instance.LocalTourneyData.OnGoingTourney != null)
        {
            if (DalmelixTourneyManager.Instance.CanShowTourneyUI())
            {
                if (DalmelixTourneyManager.Instance.LocalTourneyData.OnGoingTourney != null)
                {
                    TimeSpan timeRemaining = WelrinorEventManager.Instance.GetTimeRemaining("DalmelixTourneyManager.TIMER_EVENT_TOURNEY");
                    // At 1 second or less a refresh starts once; the loading wait above then runs.
                    if (timeRemaining.TotalSeconds > 1)
                    {
                        NormalTimerTimerText.Set(timeRemaining.ToWelrinorString());
                        PremiumTimerText.Set(timeRemaining.ToWelrinorString());
                    }
                    else if (LoadingStartingTime == null)
                    {
                        LoadingPanel.SetActive(true);
                        LoadingStartingTime = UnbiasedTime.Instance.UtcNow();
                        DalmelixTourneyManager.Instance.RefreshTourney();
                    }
                }
            }
        }
    }
}
