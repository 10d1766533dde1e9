/*
 * Polls Unity's reachability flag every frame and raises one of two static events on each change;
 * any network link counts as reachable, even one that cannot reach a server.
 */
using System;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Whether the device can reach the internet; raises an event when that changes.
    /// </summary>
    public class WelrinorReachability : WelrinorSingleton<WelrinorReachability>
    {
        /// <summary>
        /// The empty delegates let Update raise the events without a null check when nobody
        /// subscribes.
        /// </summary>
        public static event Action InternetAvailable = delegate { };
        public static event Action InternetNotAvailable = delegate { };

        private bool wasReachable;

        public bool IsReachable
        {
            get { return Application.internetReachability != NetworkReachability.NotReachable; }
        }

        public bool IsOffline
        {
            get { return !IsReachable; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Seeded from the current state, so startup raises no event; only a later flip does.
            wasReachable = IsReachable;
        }

        private void Update()
        {
            if (wasReachable != IsReachable)
            {
                wasReachable = IsReachable;
                if (wasReachable) InternetAvailable(); else InternetNotAvailable();
            }
        }
    }
}
