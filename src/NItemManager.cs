/*
 * Keeps the Neverland ticket count and the silver and gold key counts in static fields, persisted
 * through ObscuredPrefs and restored by Initialize. Adding or spending a ticket saves the count,
 * raises TicketChanged and reschedules the local refill reminder from NeverlandManager's remaining
 * event time. Keys are capped at their chest thresholds when added and cleared when a spend
 * succeeds. Initialize must run before the static counts are read, since until then they hold only
 * their field defaults.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using Welrinor.Notification;
using WelrinorFire;
using Newtonsoft.Json;
using UnityEngine;

public class NItemManager : WelrinorSingleton<NItemManager>
{
    private const string PP_KEY_TICKET = "Tickets";
    private const string PP_KEY_SILVER = "Silver";
    private const string PP_KEY_GOLD = "Gold";

    /// <summary>
    /// Static so other code can read the counts without the instance; after each save they match
    /// the stored prefs.
    /// </summary>
    public static int Ticket;
    public static int SilverKey;
    public static int GoldKey;
    /// <summary>
    /// Starts as an empty delegate so SaveTicket can invoke it without a null check.
    /// </summary>
    public static Action TicketChanged = delegate { };

    public DateTime UtcNow
    {
        get
        {
            return UnbiasedTime.Instance.UtcNow();
        }
    }

    public void Initialize()
    {
        // If any of the three keys is missing, all three are reset together to one ticket and no
        // keys, so a partly saved state is never mixed with defaults.
        if (!ObscuredPrefs.HasKey(PP_KEY_TICKET) || !ObscuredPrefs.HasKey(PP_KEY_SILVER) || !ObscuredPrefs.HasKey(PP_KEY_GOLD))
        {
            Ticket = 1;
            SilverKey = 0;
            GoldKey = 0;
            SaveKeys();
            SaveTicket();
        }
        
        // Read back in both paths, so the fields always equal what is stored.
        Ticket = ObscuredPrefs.GetInt(PP_KEY_TICKET);
        SilverKey = ObscuredPrefs.GetInt(PP_KEY_SILVER);
        GoldKey = ObscuredPrefs.GetInt(PP_KEY_GOLD);
    }
    
    public void AddKeys(int count, bool isSilverKey)
    {
        WelrinorLog.Warn("Adding Key: " + count);
        if (isSilverKey)
        {
            // The cap keeps a count at or below what opens the chest; with a threshold of 5 and 4
            // silver keys, adding 3 gives 5.
            SilverKey = Mathf.Min(SilverKey + count, AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER);
        }
        else
        {
            GoldKey = Mathf.Min(GoldKey + count, AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD);
        }
        SaveKeys();
    }

    public bool TrySpendKeys(int count, bool isSilverKey)
    {
        // Succeeds only when the stored count covers count; on success the whole stock of that key
        // type goes to zero rather than being reduced by count.
        var result = isSilverKey ? SilverKey >= count : GoldKey >= count;
        if (!result)
        {
            return false;
        }

        if (isSilverKey)
        {
            SilverKey = 0;
        }
        else
        {
            GoldKey = 0;
        }
        
        SaveKeys();
        return true;
    }

    private void SaveKeys()
    {
        // Negative values are clamped to zero before saving.
        if (SilverKey < 0)
        {
            SilverKey = 0;
        }

        if (GoldKey < 0)
        {
            GoldKey = 0;
        }
        
        ObscuredPrefs.SetInt(PP_KEY_SILVER, SilverKey);
        ObscuredPrefs.SetInt(PP_KEY_GOLD, GoldKey);
    }

    public void AddTicket(int count = 1, bool resetNotification = true)
    {
        WelrinorLog.Warn("Adding Ticket : " + count);
        // A ticket is added only when none are held, so repeated refill or reward calls do not
        // stack on an existing ticket.
        if (Ticket > 0)
        {
            WelrinorLog.Warn(" Rejecting Ticket: I already have Ticket and you are adding again");
            return;
        }
        Ticket += count;
        SaveTicket();
        if (resetNotification)
        {
            SetTicketRefillNotification();
        }
    }

    public void SpendTicket(int count)
    {
        if (Ticket >= count)
        {
            Ticket -= count;
            SaveTicket();
            // Spending can leave zero tickets, the only case in which SetTicketRefillNotification
            // goes on to schedule a reminder.
            SetTicketRefillNotification();
        }
        else
        {
            WelrinorLog.Error("No Ticket");
        }
    }

    private void SaveTicket()
    {
        if (Ticket < 0)
        {
            Ticket = 0;
        }
      
        ObscuredPrefs.SetInt(PP_KEY_TICKET, Ticket);

        // Raised on every save, including the one in Initialize's default path.
        TicketChanged();
    }

    /// <summary>
    /// Id of the last scheduled reminder, kept so it can be cancelled; null until one is scheduled.
    /// </summary>
    private int? notificationId = null;
    private void SetTicketRefillNotification()
    {
        // The remaining time is read first, and any earlier reminder is cancelled even when no new
        // one follows.
        var remainingTime = NeverlandManager.Instance.GetRemainingTime().TotalSeconds;
        CancelTicketNotification();
        if (Ticket > 0)
        {
            return;
        }

        // With under a minute left, no reminder is scheduled.
        if (remainingTime < 60)
        {
            return;
        }

        Debug.Log("Settng notifications");
        // Needs both singletons present and both the general and bonus-level notification settings
        // on.
        if (WelrinorSetting.HasInstance && LocalNotifications.HasInstance && 
            WelrinorSetting.Instance.userSetting.notificationOn &&
            WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn)
        {
            notificationId = LocalNotifications.Instance.ScheduleNeverlandTicket((int)remainingTime);
        }
    }

    private void CancelTicketNotification()
    {
        if (notificationId != null && WelrinorNotificationController.HasInstance)
        {
            WelrinorNotificationController.Instance.CancelLocalNotification(notificationId.Value);
        }
    }
}
