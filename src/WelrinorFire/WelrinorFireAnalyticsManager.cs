/*
 * Copies player identifiers and app facts into Firebase Analytics user properties. Initialize
 * first unsubscribes everything, then hooks SetFirebaseUserProperties to server connection,
 * game-service login, Facebook login and language change. It also starts a coroutine that waits
 * for the advertising ID before the first push. Each string field caches the last value sent, so a
 * call only sends properties whose value is new and non-empty. Screen size is sent once per
 * instance.
 */
using System;
using System.Collections;
using UnityEngine;
using Firebase.Analytics;
using Welrinor;
using SA.Analytics.Google;
using SA.Common.Pattern;

namespace WelrinorFire
{
    public class WelrinorFireAnalyticsManager : WelrinorSingleton<WelrinorFireAnalyticsManager>
    {
        /// <summary>
        /// Set on the first SetFirebaseUserProperties call, so screen resolution and aspect ratio
        /// are sent only once.
        /// </summary>
        bool oneTimeSend = false;

        string advertiserId = string.Empty;
        string deviceId = string.Empty;
        string userId = string.Empty;
        string gameServiceId = string.Empty;
        string fbId = string.Empty;
        string gameLanguage = string.Empty;
        string appVersion = string.Empty;
        string buildTime = string.Empty;
        string buildVersion = string.Empty;
        Coroutine advIdWait;

        public void Initialize()
        {
            // Unsubscribing and stopping the coroutine first keeps a second Initialize call from
            // registering every handler twice or running two waits.
            AppIsQuiting();
            Welrinor.Dalmelix.Dalmelix.OnConnected += SetFirebaseUserProperties;
            UM_GameServiceManager.OnPlayerConnected += SetFirebaseUserProperties; 
            FacebookManager.OnLogin += OnFbLogin;
            TextStrings.LanguageChanged += SetFirebaseUserProperties;

            advIdWait = StartCoroutine(WaitForAdvId());
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            // An app_open event is logged each time the pause state is refreshed.
            WelrinorFirebaseAnalytics.Log(FirebaseAnalytics.EventAppOpen);
        }

        protected override void AppIsQuiting()
        {
            base.AppIsQuiting();
            Welrinor.Dalmelix.Dalmelix.OnConnected -= SetFirebaseUserProperties;
            UM_GameServiceManager.OnPlayerConnected -= SetFirebaseUserProperties;
            FacebookManager.OnLogin -= OnFbLogin;
            TextStrings.LanguageChanged -= SetFirebaseUserProperties;

            if (advIdWait != null)
                StopCoroutine(advIdWait);
        }

        IEnumerator WaitForAdvId()
        {
            float start = Time.realtimeSinceStartup;
            // Polls every frame against unscaled real time. After 7 seconds it stops waiting and
            // sends the properties anyway, so a device that never reports an ID still gets the
            // rest of them.
            while (!WelrinorIdentifiers.Instance.HasAdvId)
            {
                if (Time.realtimeSinceStartup - start >= 7) //WAIT 7 seconds for device Id
                    break;
                yield return null;
            }

           SetFirebaseUserProperties();
        }

        bool NeedUpdate(string oldVal, string newVal)
        {
            // The comparison ignores case: a cached "abc" and a new "ABC" count as no change. A
            // null or empty new value never replaces what was already sent.
            return !string.IsNullOrEmpty(newVal) && !string.Equals(newVal, oldVal, StringComparison.OrdinalIgnoreCase);
        }
            
        void OnFbLogin()
        {
            // A login can make the Facebook ID readable, so the properties are refreshed straight
            // after the login event.
            WelrinorFirebaseAnalytics.Log(FirebaseAnalytics.EventLogin);
            SetFirebaseUserProperties();
        }

        public void SetFirebaseUserProperties()
        {
            if (NeedUpdate(advertiserId, WelrinorIdentifiers.Instance.WelrinorAdvertiserId))
            {
                advertiserId = WelrinorIdentifiers.Instance.WelrinorAdvertiserId;
                WelrinorFirebaseAnalytics.SetUserProperty("adv_id", advertiserId);
            }

            if (NeedUpdate(deviceId, WelrinorIdentifiers.Instance.DeviceId))
            {
                deviceId = WelrinorIdentifiers.Instance.DeviceId;
                WelrinorFirebaseAnalytics.SetUserProperty("device_id", deviceId);
            }

            // Each optional source is checked for an instance, and where needed a player or a
            // login, before it is read. Until that source exists the property is simply skipped,
            // and a later event calls this method again to fill it in.
            if (Welrinor.Dalmelix.Dalmelix.HasInstance && NeedUpdate(userId, Welrinor.Dalmelix.Dalmelix.Instance.UserId))
            {
                userId = Welrinor.Dalmelix.Dalmelix.Instance.UserId;
                WelrinorFirebaseAnalytics.SetUserProperty("dalmelix_id", userId);
            }

            if (UM_GameServiceManager.HasInstance &&
                UM_GameServiceManager.Instance.Player != null &&
                NeedUpdate(gameServiceId, UM_GameServiceManager.Instance.Player.PlayerId))
            {
                gameServiceId = UM_GameServiceManager.Instance.Player.PlayerId;
                WelrinorFirebaseAnalytics.SetUserProperty("game_service_id", gameServiceId);
            }

            if (SPFacebook.HasInstance &&
                SPFacebook.Instance.IsLoggedIn &&
                SPFacebook.Instance.userInfo != null &&
                NeedUpdate(fbId, SPFacebook.Instance.userInfo.Id))
            {
                fbId = SPFacebook.Instance.userInfo.Id;
                WelrinorFirebaseAnalytics.SetUserProperty("fb_id", fbId);
            }

            //Game language
            if (TextStrings.HasInstance && NeedUpdate(gameLanguage, TextStrings.Instance.LanguageValue))
            {
                gameLanguage = TextStrings.Instance.LanguageValue;
                WelrinorFirebaseAnalytics.SetUserProperty("game_language", gameLanguage);
            }

            //Store app version
            if (NeedUpdate(appVersion, GA_Settings.Instance.AppVersion))
            {
                appVersion = GA_Settings.Instance.AppVersion;
                WelrinorFirebaseAnalytics.SetUserProperty("app_version", appVersion); 
            }

            //Store build time
            if (NeedUpdate(buildTime, "2019-03-22T12:27:51.9085034Z"))
            {
                buildTime = "2019-03-22T12:27:51.9085034Z";
                WelrinorFirebaseAnalytics.SetUserProperty("build_time", buildTime); 
            }

            //Store build version
            if (NeedUpdate(buildVersion, 25.ToString()))
            {
                buildVersion = 25.ToString();
                WelrinorFirebaseAnalytics.SetUserProperty("build_version", buildVersion);
            }

            //Screen resolution
            if (!oneTimeSend)
            {
                oneTimeSend = true;
                WelrinorFirebaseAnalytics.SetUserProperty("screen_resolution", Screen.width + "x" + Screen.height);
                // Height divided by width, shown to two decimals: a 1080x1920 portrait screen
                // gives 1920/1080 = 1.78.
                WelrinorFirebaseAnalytics.SetUserProperty("aspect_ratio", ((double)Screen.height / Screen.width).ToString("N2"));
            }
        }
    }
}
