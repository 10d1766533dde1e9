using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;

/// <summary>
/// The gifts the game hands out: gems go to the player's gems, other gifts to their own count in
/// the prefs.
/// </summary>
public class GiftManager : WelrinorSingleton<GiftManager>
{
    public enum GiftType
    {
        BOMB,
        INFINITE_LIFE,
        COLORFUL,
        GEMS,
        NEVERLAND_TICKET
    }

    public class GiftReward
    {
        public GiftType type;
        public int quantity;
        public ReasonLabel reason;

        public GiftReward(GiftType type, int quantity, ReasonLabel reason)
        {
            this.type = type;
            this.quantity = quantity;
            this.reason = reason;
        }
    }

    /// <summary>
    /// A gift of one of the kinds allowed: lives, gems, boosts (bomb or colourful) or bonus-mode
    /// tickets.
    /// </summary>
    public GiftReward GetRandomGift(int quantity, bool life, bool gems, bool boosts, bool ticket)
    {
        var types = new List<GiftType>();
        if (life) types.Add(GiftType.INFINITE_LIFE);
        if (gems) types.Add(GiftType.GEMS);
        if (boosts) { types.Add(GiftType.BOMB); types.Add(GiftType.COLORFUL); }
        if (ticket) types.Add(GiftType.NEVERLAND_TICKET);
        return new GiftReward(WelrinorRandom.pickRandom(types), quantity, ReasonLabel.ReawardedBoost);
    }

    /// <summary>
    /// Gives each gift, then calls back.
    /// </summary>
    public void GiveGiftsInBurst(List<GiftReward> gifts, Vector3 from, Action onDone)
    {
        foreach (GiftReward gift in gifts)
        {
            if (gift.type == GiftType.GEMS)
            {
                ItemManager.Gems += gift.quantity;
            }
            else
            {
                ObscuredPrefs.SetInt("Gift." + gift.type, ObscuredPrefs.GetInt("Gift." + gift.type) + gift.quantity);
            }
        }
        onDone?.Invoke();
    }
}
