/*
 * Fetches Firebase Remote Config at start-up and on each pause refresh, gated by a
 * WelrinorEventManager timer. Initialize installs WelrinorFireConfig's defaults and then tries a
 * fetch. Each fetch re-arms the timer for one hour before it starts. Only a successful result
 * activates the new values, re-arms the timer for six hours and raises ConfigUpdated.
 */
using System;
using Firebase.RemoteConfig;
using Welrinor;
using UnityEngine;

namespace WelrinorFire
{
    public class WelrinorFireConfigManager : WelrinorSingleton<WelrinorFireConfigManager>
    {
        const bool TEST_MODE = false;

        const string EVENT_FETCH_CONFIG_KEY = "WelrinorFireConfigManager.EVENT_FETCH_CONFIG_KEY";
        const int EVENT_FETCH_CONFIG_FAIL_HOURS = 1; //HOURS
        const int EVENT_FETCH_CONFIG_HOURS = 6; //HOURS

        /// <summary>
        /// Starts as an empty delegate so it can be invoked with no subscribers. It runs on the
        /// main thread, after the new values have been activated.
        /// </summary>
        public static Action ConfigUpdated = () => { };

        public void Initialize()
        {
            // The defaults go in before any fetch, so the getters have values from the start.
            FirebaseRemoteConfig.SetDefaults(WelrinorFireConfig.defaultConfigValues);
            RefreshPause();
        }
        protected override void RefreshPause()
        {
            base.RefreshPause();
            if (WelrinorEventManager.Instance.IsReady(EVENT_FETCH_CONFIG_KEY))
            {
                FetchDataAsync();
            }
        }

        private void FetchDataAsync()
        {
            WelrinorLog.Info("@@@@@@@@@@@@@@@@@ Firebase Remote Config Fetching data...");
            // Arming the short interval before the request means a failed, throttled, pending or
            // unanswered fetch is retried after one hour rather than six.
            WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_FETCH_CONFIG_KEY,EVENT_FETCH_CONFIG_FAIL_HOURS);
            // A zero cache expiry asks for fresh values every time; the event timer limits how
            // often that happens.
            // The task ends on a worker thread; its outcome is handled on the main thread, where the
            // prefs and listeners may be used.
            FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(fetchTask => WelrinorMainThreadDispatcher.Instance.Enqueue(() =>
            {
                // These task checks only log; the decision below rests on LastFetchStatus.
                if (fetchTask.IsCanceled)
                {
                    WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch canceled.");
                }
                else if (fetchTask.IsFaulted)
                {
                    WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch encountered an error.");
                }
                else if (fetchTask.IsCompleted)
                {
                    WelrinorLog.Info("(\"@@@@@@@@@@@@@@@@@ Firebase  Fetch completed successfully!");
                }

                var info = FirebaseRemoteConfig.Info;

                switch (info.LastFetchStatus)
                {
                    case LastFetchStatus.Success:
                        // Fetched values stay hidden from the WelrinorFireConfig getters until
                        // they are activated here. ConfigUpdated fires afterwards so that
                        // listeners read the new values.
                        FirebaseRemoteConfig.ActivateFetched();
                        WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_FETCH_CONFIG_KEY, EVENT_FETCH_CONFIG_HOURS);
                        WelrinorLog.Info(String.Format(
                                "(\"@@@@@@@@@@@@@@@@@ Firebase Remote data loaded and ready (last fetch time {0}).",
                                info.FetchTime));
                        ConfigUpdated();
                        break;
                    case LastFetchStatus.Failure:
                        switch (info.LastFetchFailureReason)
                        {
                            case FetchFailureReason.Error:
                                WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch failed for unknown reason");
                                break;
                            case FetchFailureReason.Throttled:
                                WelrinorLog.Error("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch throttled until " +
                                                             info.ThrottledEndTime);
                                break;
                        }

                        break;
                    case LastFetchStatus.Pending:
                        WelrinorLog.Info("(\"@@@@@@@@@@@@@@@@@ Firebase Latest Fetch call still pending.");
                        break;
                }

                // Logged whatever the outcome, showing the values now in effect.
                WelrinorLog.Warn(" @@@@ WelrinorFireConfig  = " + WelrinorFireConfig.ToConfigString());
            }));
        }
    }
}
