// Stand-in for the app store's billing service. Every purchase answers unpaid (declined): only a
// test's own call to SetPaid lets a product's purchase go through.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        static Store() => Engine.resetHooks.Add(paid.Clear);

        /// <summary>A test's own call: the next purchase of this product is paid.</summary>
        public static void SetPaid(string productId) => paid.Add(productId);

        /// <summary>Answers on the next frame: onPurchased, or onFailed with the reason.</summary>
        public static void InitiatePurchase(string productId, Action<string> onPurchased, Action<string, string> onFailed)
        {
            Action answer = null;
            answer = () =>
            {
                Engine.frameHooks.Remove(answer);
                if (paid.Remove(productId)) onPurchased(productId);
                else onFailed(productId, "PaymentDeclined");
            };
            Engine.frameHooks.Add(answer);
        }
    }
}
