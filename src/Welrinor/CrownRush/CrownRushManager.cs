/*
 * Keeps a repeating timed event with a streak counter. CrownRushModel stores the event start,
 * length and gap, and the manager saves it to ObscuredPrefs and loads it back. When
 * IsCrownRushAvailable is set, the manager creates the model once level 35 is unlocked and moves
 * it to a new 30 minute window after the current one ends. The streak, 0 to 4, maps to event
 * levels 1 to 5, which choose the boosts on offer.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using Welrinor.CrownRush;
using UnityEngine;

public class CrownRushManager : WelrinorSingleton<CrownRushManager>
{
    /// <summary>
    /// While false, CheckForCrownRush neither creates nor moves an event.
    /// </summary>
    public bool IsCrownRushAvailable; 
    
    private const string CrownRushDataKey = "CrownRushManager.CrownRushDataKey";
    private CrownRushModel CrownRushData;
    
    public void Initialize()
    {
        // Initialize clears the flag before checking, so its own check changes nothing; creating
        // or moving an event needs CheckForCrownRush after the flag is set to true.
        IsCrownRushAvailable = false;
        LoadFromLocal();
        CheckForCrownRush();
        
    }
    
    /// <summary>
    /// Example with start T, a 30 minute event and a 30 minute gap: it ends at T+30m and the next
    /// starts at T+60m. At T+40m the second branch moves the start to T+60m, so the event is not
    /// live until then. At T+70m the first branch restarts it at T+70m. Both resets set the streak
    /// to 0 and mark the event active.
    /// </summary>
    public void CheckForCrownRush()
    {
        if (IsCrownRushAvailable)
        {
            if (CrownRushData == null && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 35)
            {
                CrownRushData = StartCrownRushEvent();
                CrownRushData.IsActive = true;
            }
            else if(CrownRushData != null)
            {
                if ((CrownRushData.GetNextEventStartTime() < UnbiasedTime.Instance.UtcNow() && CrownRushData.GetCurrentEventEndTime() < UnbiasedTime.Instance.UtcNow()))
                {
                    CrownRushData.ResetCrownRushData(UnbiasedTime.Instance.UtcNow(), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(30), true);
                }
                else if (CrownRushData.GetCurrentEventEndTime() < UnbiasedTime.Instance.UtcNow() && CrownRushData.GetNextEventStartTime() > UnbiasedTime.Instance.UtcNow())
                {
                    DateTime eventTime = CrownRushData.GetNextEventStartTime();
                    CrownRushData.ResetCrownRushData(eventTime, TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(30), true);
                }
           }
        }
    }
    
    /// <summary>
    /// Starts a 30 minute event now, followed by a 30 minute gap. IsActive keeps its default, so
    /// the caller sets it.
    /// </summary>
    private CrownRushModel StartCrownRushEvent()
    {
        return new CrownRushModel(UnbiasedTime.Instance.UtcNow(), TimeSpan.FromMinutes(30), TimeSpan.FromMinutes(30));
    }
    
    /// <summary>
    /// Needs loaded data; when CrownRushData is null this throws a NullReferenceException.
    /// </summary>
    public void CrownRushReset()
    {
        CrownRushData.CurrentStreak = 0;
    }

    /// <summary>
    /// The event level is one more than the streak, and 1 when there is no data.
    /// </summary>
    public int GetCurrentLevel()
    {
        if (CrownRushData != null)
        {
            return CrownRushData.CurrentStreak + 1;
        }
        else
        {
            return 1;
        }
    }

    public bool IsCrownRushLive()
    {
        // Both bounds are strict, so the event is not live at exactly its start or end instant.
        return CrownRushData != null && CrownRushData.CurrentEventStartTime < UnbiasedTime.Instance.UtcNow() && CrownRushData.GetCurrentEventEndTime() > UnbiasedTime.Instance.UtcNow();
    }

    public DateTime GetCrownRushEndTime()
    {
        // Needs non-null data, so callers check IsCrownRushLive first.
        return CrownRushData.GetCurrentEventEndTime();
    }
    
    public bool CanShowUI()
    {
        if (CrownRushData != null)
        {
            return CrownRushData.IsActive && IsCrownRushLive();
        }
        return false;
    }

    public void CrownRushLevelUP()
    {
        // Caps the streak at 4, which makes 5 the highest event level and matches the last boost
        // case.
        if (CrownRushData.CurrentStreak < 4)
        {
            CrownRushData.CurrentStreak++;
        }
    }
    
    protected override void Save()
    {
        string serialized = WelrinorJsonConvert.Serialize(CrownRushData, string.Empty);
        ObscuredPrefs.SetString(CrownRushDataKey, serialized);
    }

    protected override void RefreshPause()
    {
        // Each refresh reloads the saved model and runs the check again.
        Initialize();
    }

    public void LoadFromLocal()
    {
        CrownRushData = WelrinorJsonConvert.Deserialize<CrownRushModel>(ObscuredPrefs.GetString(CrownRushDataKey), null);
    }

    public List<BoostType> GetBoostForCurrentLevel()
    {
        // Event level n offers the first n boosts. Example: streak 2 gives level 3 with PlusBalls,
        // Magic and Bomb. Any level outside 1 to 5 returns null.
        switch (GetCurrentLevel())
        {
            case 1:
                return new List<BoostType>() {BoostType.PlusBalls};
            case 2:
                return new List<BoostType>() {BoostType.PlusBalls, BoostType.Magic};
            case 3:
                return new List<BoostType>() {BoostType.PlusBalls, BoostType.Magic, BoostType.Bomb};
            case 4:
                return new List<BoostType>() {BoostType.PlusBalls, BoostType.Magic, BoostType.Bomb, BoostType.Splash};
            case 5:
                return new List<BoostType>() {BoostType.PlusBalls, BoostType.Magic, BoostType.Bomb, BoostType.Splash, BoostType.Arrow};
            default:
                return null;
        }
    }
}

namespace Welrinor.CrownRush
{
    
    /// <summary>
    /// Holds one event window: its start, length and the gap before the next, plus the player's
    /// streak and an active flag. The end time is start plus length, and the next start time is the
    /// end plus the gap.
    /// </summary>
    public class CrownRushModel
    {
        public CrownRushModel(DateTime currentEventStartTime, TimeSpan eventTimeSpan, TimeSpan timeBetweenTwoEvents)
        {
            CurrentStreak = 0;
            CurrentEventStartTime = currentEventStartTime;
            TimeBetweenTwoEvents = timeBetweenTwoEvents;
            EventTimeSpan = eventTimeSpan;
        }
        
        private int _CurrentStreak;
        public int CurrentStreak
        {
            get => _CurrentStreak;
            set => _CurrentStreak = value;
        }

        public DateTime CurrentEventStartTime;
        public TimeSpan EventTimeSpan;
        public TimeSpan TimeBetweenTwoEvents;
        public bool IsActive;

        /// <summary>
        /// Returns the same instance, so a caller can keep using the reset model directly.
        /// </summary>
        public CrownRushModel ResetCrownRushData(DateTime currentEventStartTime, TimeSpan eventTimeSpan, TimeSpan timeBetweenEvents, bool isActive)
        {
            CurrentStreak = 0;
            CurrentEventStartTime = currentEventStartTime;
            EventTimeSpan = eventTimeSpan;
            TimeBetweenTwoEvents = timeBetweenEvents;
            IsActive = isActive;
            return this;
        }

        public DateTime GetNextEventStartTime()
        {
            return CurrentEventStartTime + EventTimeSpan + TimeBetweenTwoEvents;
        }
        public DateTime GetCurrentEventEndTime()
        {
            return CurrentEventStartTime + EventTimeSpan;
        }
    }
}
