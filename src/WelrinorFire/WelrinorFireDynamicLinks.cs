/*
 * Logs the URL of each Firebase dynamic link the app receives. Initialize removes the handler
 * before adding it, so repeated calls leave a single subscription. RefreshPause calls it again
 * unless LocalAnalytics reports a continued session.
 */
using System;
using Firebase.DynamicLinks;
using UnityEngine;

namespace WelrinorFire
{
    public class WelrinorFireDynamicLinks : Welrinor.WelrinorSingleton<WelrinorFireDynamicLinks>
    {
        public void Initialize()
        {
            DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
            DynamicLinks.DynamicLinkReceived += OnDynamicLink;
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            if(! Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.IsContinuedSession)
                Initialize();
        }
        

        void OnDynamicLink(object sender, EventArgs args)
        {
            Debug.LogWarning("Firebase. OnDynamicLink received");
            var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
            WelrinorLog.Info("Dynamic Link -->> " + dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
        }
    }
}
