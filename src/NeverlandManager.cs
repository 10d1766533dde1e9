/*
 * Drives the Neverland mode around a timed event under EVENT_KEY: when no ticket is held and the
 * timer is ready, the timer restarts and one ticket is granted. StartNeverland spends a ticket and
 * loads the first Neverland level, and tickets can also be bought with gems or a rewarded video.
 * Initialize sets up the item and score managers, grants a ticket if the timer ran out while away,
 * and hooks scene loading; RefreshPause runs it again. Keys collected during a run are counted
 * here per run, while the stored totals live in NItemManager.
 */
using System;
using Welrinor;
using WelrinorFire;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NeverlandManager : WelrinorSingleton<NeverlandManager>
{
    public const string PP_NEVERLAND_UPDATE = "Neverland.Update";
    private const string EVENT_KEY = "Neverland.PlayTimeRemaining";

    public int SilverKeyCollected { get; set; }
    public int GoldKeyCollected { get; set; }

    public bool NeverlandPlayed { get; set; }

    private void Update()
    {
        // Polled every frame. Adding the ticket also cancels any pending refill reminder, because
        // AddTicket reschedules and finds a ticket held.
        if (!IsAvailable() && WelrinorEventManager.Instance.IsReady(EVENT_KEY, true))
        {
            ResetEventTime();
            NItemManager.Instance.AddTicket();
        }
    }

    public void Initialize()
    {
        NItemManager.Instance.Initialize();
        NScoreManager.Instance.Initialize();
        // Covers a timer that expired while the game was paused or closed.
        if (WelrinorEventManager.Instance.IsReady(EVENT_KEY, true))
        {
            ResetEventTime();
            NItemManager.Instance.AddTicket();
        }

        // Removing before adding keeps a single subscription when Initialize runs again from
        // RefreshPause.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.buildIndex == (int) Scenes.Map)
        {
        }
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        Initialize();
    }

    public void StartNeverland(bool reset)
    {
        // Resetting first means the refill reminder scheduled by SpendTicket uses the fresh
        // period.
        if (reset)
        {
            ResetEventTime();
        }

        if (NItemManager.Ticket > 0)
        {
            // Per-run key counters start at zero; the pre-roll panel later animates whatever they
            // hold.
            SilverKeyCollected = 0;
            GoldKeyCollected = 0;
            NeverlandPlayed = true;
            if (!WelrinorFireConfig.INFINITE_NEVERLAND_TICKET)
            {
                NItemManager.Instance.SpendTicket(1);
            }
            

            GlobalData.SetCurrentLevel(GlobalData.NEVERLAND_LEVEL_START);

            WelrinorLoading.Instance.ShowLevelLoadingEffect(6);
        }
    }

    public void PurchaseTicketByGems(int price, Action callback)
    {
        // The callback runs only when the gems were spent; otherwise the gem shop popup opens
        // instead.
        if (ItemManager.Instance.TrySpendGems(price, ReasonLabel.NeverlandTicket))
        {
            NItemManager.Instance.AddTicket(1);
            
            callback();
        }
        else
        {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Neverland");
        }
    }

    public void PurchaseTicketByAd(Action callback)
    {
        WelrinorGoogleAnalytics.Instance.SendEventHit("Ads", "Video", "NeverlandEnter", 1);

        // The ticket and the callback come only through the reward delegate, after the video.
        AdvManager.Instance.ShowRewardedVideo(delegate
        {
            NItemManager.Instance.AddTicket();
            callback();
        });
    }

    public TimeSpan GetRemainingTime()
    {
        return WelrinorEventManager.Instance.GetTimeRemaining(EVENT_KEY);
    }

    public string GetRemainingTimeString()
    {
        return WelrinorEventManager.Instance.GetTimeRemaining(EVENT_KEY).ToWelrinorString();
    }

    public bool IsAvailable()
    {
        return NItemManager.Ticket > 0;
    }

    public void ResetEventTime()
    {
        // The refill period is 6 hours.
        WelrinorEventManager.Instance.ResetRegisterEvent(EVENT_KEY, AppConfig.NEVERLAND_LIFE_TIMER_SEC);
    }

    public bool IsAnyTreasureAvailable { get; set; }

    public bool AwardPendingGifts()
    {
        // Either key total reaching its threshold counts as a chest ready to open.
        if (NItemManager.SilverKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER || NItemManager.GoldKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD)
        {
            IsAnyTreasureAvailable = true;
            NRewardManager.Instance.StartOpeningChest();

            return true;
        }
        return false;
    }

    public bool IsAnyTreasureChestLeft()
    {
        // Returns the inverse of IsAnyTreasureAvailable.
        return !IsAnyTreasureAvailable;
    }
}
