/*
 * Builds and pays out gifts. GetRandomGift collects the kinds its flags allow and has
 * WelrinorRandom pick one, with the reason ReawardedBoost whatever the kind. GiveGiftsInBurst pays
 * a whole list at once: gems go to CoinManager, and each other kind adds its quantity to an
 * ObscuredPrefs counter keyed "Gift." plus the kind's name; the callback runs after the list is
 * paid.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Gifts given to the player: what kind, how many, and why. Gems go to the balance; other gifts
    /// are counted in ObscuredPrefs.
    /// </summary>
    public class GiftManager : WelrinorSingleton<GiftManager>
    {
        public enum GiftType { BOMB, INFINITE_LIFE, COLORFUL, GEMS, NEVERLAND_TICKET }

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
        /// A gift of a random kind among those allowed.
        /// </summary>
        public GiftReward GetRandomGift(int quantity, bool life, bool gems, bool boosts, bool ticket)
        {
            var types = new List<GiftType>();
            if (life) types.Add(GiftType.INFINITE_LIFE);
            if (gems) types.Add(GiftType.GEMS);
            // Boosts add two kinds, so with only boosts and gems set, BOMB and COLORFUL make up
            // two of the three candidates.
            if (boosts) { types.Add(GiftType.BOMB); types.Add(GiftType.COLORFUL); }
            if (ticket) types.Add(GiftType.NEVERLAND_TICKET);
            return new GiftReward(WelrinorRandom.pickRandom(types), quantity, ReasonLabel.ReawardedBoost);
        }

        public void GiveGiftsInBurst(List<GiftReward> gifts, Vector3 from, Action onDone)
        {
            foreach (GiftReward gift in gifts)
            {
                if (gift.type == GiftType.GEMS)
                {
                    CoinManager.Instance.Add(gift.quantity);
                }
                else
                {
                    // Each gift adds onto the stored count, so two BOMB gifts of 3 in one list
                    // raise the counter by 6.
                    ObscuredPrefs.SetInt("Gift." + gift.type, ObscuredPrefs.GetInt("Gift." + gift.type) + gift.quantity);
                }
            }
            onDone?.Invoke();
        }
    }
}
