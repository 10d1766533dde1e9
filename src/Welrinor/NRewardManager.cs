using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The bonus mode's chests: a full silver key bar opens the silver chest (gems), a full gold key
    /// bar the gold chest (a ticket, or gems when a ticket is held).
    /// </summary>
    public class NRewardManager : WelrinorSingleton<NRewardManager>
    {
        public void StartOpeningChest()
        {
            if (NItemManager.SilverKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER)
            {
                OpenSilverChest();
            }
            if (NItemManager.GoldKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD)
            {
                OpenGoldChest(null);
            }
        }

        public void OpenSilverChest()
        {
            if (NItemManager.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, true))
            {
                int gems = AppConfig.SilverGiftCoin;
                CoinManager.Instance.Add(gems);
                Debug.Log("Silver chest: " + gems + " gems");
            }
        }

        public void OpenGoldChest(Action<GiftManager.GiftType> onOpened)
        {
            if (!NItemManager.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, false))
            {
                return;
            }
            GiftManager.GiftType gift = GiftManager.GiftType.NEVERLAND_TICKET;
            if (NItemManager.Ticket > 0)
            {
                gift = GiftManager.GiftType.GEMS;
                CoinManager.Instance.Add(2 * AppConfig.SilverGiftCoin);
            }
            else
            {
                NItemManager.Instance.AddTicket();
            }
            Debug.Log("Gold chest: " + gift);
            if (onOpened != null) onOpened(gift);
        }
    }
}
