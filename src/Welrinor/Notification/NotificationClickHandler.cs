/*
 * Holds notification state for the game: a pending action with its reward string, and the last
 * saved Firebase message. SetPendingNotificationAction sets the action and
 * ResetPendingNotificationAction returns it to None. ParseFireNotificationMessage walks the saved
 * message's data pairs, matches keys without regard to case, and forwards an admin gift value to
 * AdminGiftChecker.
 */
using UnityEngine;
using Welrinor;
using Firebase.Messaging;
using System.Collections.Generic;
using Welrinor.Ads.FortuneWheel;
using Welrinor.Ads.FortuneWheel.Activity;
using System;

namespace Welrinor.Notification
{
    public class NotificationClickHandler : WelrinorSingleton<NotificationClickHandler>
    {
        public enum Action
        {
            None,
            OpenShop,
            OpenWelcomeDeal,
            ApplyPromoCode,
            FreeCoins
        }

        /// <summary>
        /// Stays set until ResetPendingNotificationAction returns it to None.
        /// </summary>
        public Action PendingNotificationAction = Action.None;

        private const string ADMIN_GIFT_KEY = "AdminGift";
        private const string PROMO_CODE_KEY = "PromoCode";
		private const string COIN_GIFT_KEY = "CoinsGift";

        /// <summary>
        /// Holds the raw reward string given with the pending action. It is replaced on every
        /// SetPendingNotificationAction call and is not cleared by ResetPendingNotificationAction.
        /// </summary>
        public string Rewards { get; set; }

        public void Initialize()
        {
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            Debug.Log(">>>>> NotificationClickHandler : RefreshPause");
        }

        public void SetPendingNotificationAction(Action action, string reward)
        {
            PendingNotificationAction = action;
            Rewards = reward;
            Debug.Log(">>>> Pending reward action : " + PendingNotificationAction + " Reward : " + reward);
        }

        public void AssignInGameParameters()
        {
        }

        /// <summary>
        /// Each SaveFireNotificationMessage call overwrites this, so only the latest message is
        /// kept for parsing.
        /// </summary>
        private FirebaseMessage message;

        public void SaveFireNotificationMessage(FirebaseMessage msg)
        {
            message = msg;
        }

        private void ParseFireNotificationMessage()
        {
            Debug.Log(">>>>>> WelrinorNotificationClickHandler ParseFireNotificationMessage");
            if (message.Data != null)
            {
                foreach (KeyValuePair<string, string> entry in message.Data)
                {
                    // ADMIN GIFT
                    if (entry.Key.Equals(ADMIN_GIFT_KEY, StringComparison.OrdinalIgnoreCase))
                    {
                        // The admin gift is forwarded whether or not the user opened the
                        // notification, and only the other keys sit inside the NotificationOpened
                        // check.
                        WelrinorSingleton<AdminGiftChecker>.Instance.ReceivedPushAdminGift(entry.Value);
                    }

					if (message.NotificationOpened)
                    {
                        if (entry.Key.Equals(PROMO_CODE_KEY, StringComparison.OrdinalIgnoreCase))
                        {
                        }
                        else if (entry.Key.Equals(COIN_GIFT_KEY, StringComparison.OrdinalIgnoreCase))
                        {
                        }
                    }
                }
            }
        }

        public void ResetPendingNotificationAction()
        {
            PendingNotificationAction = Action.None;
        }
    }
}
