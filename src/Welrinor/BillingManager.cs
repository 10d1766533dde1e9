using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Welrinor
{
    /// <summary>
    /// In-app purchases through the store: a paid product credits its gems and ends the ads.
    /// </summary>
    public class BillingManager : WelrinorSingleton<BillingManager>
    {
        /// <summary>
        /// What a product gives: gems, or a pack's four counts.
        /// </summary>
        public class Currency
        {
            public int gold;
            public int[] boosts = new int[0];

            public static Currency FromGold(int gold)
            {
                return new Currency { gold = gold };
            }

            public static Currency FromBoost(int first, int second, int third, int fourth)
            {
                return new Currency { boosts = new[] { first, second, third, fourth } };
            }

            public static Currency Empty()
            {
                return new Currency();
            }
        }

        public void Purchase(string productId, Action<bool> done = null)
        {
            Store.InitiatePurchase(productId, id =>
            {
                Currency reward = AppConfig.GetOrigRewardNumber(id);
                CoinManager.Instance.Add(reward.gold);
                WelrinorSingleton<AdvManager>.Instance.RemoveAds();
                Debug.Log("Purchased " + id + ": " + reward.gold + " gems");
                if (done != null) done(true);
            }, (id, reason) =>
            {
                Debug.Log("Purchase of " + id + " failed: " + reason);
                if (done != null) done(false);
            });
        }
    }
}
