/*
 * Starts Firebase through two asynchronous dependency checks and then brings up the other Firebase
 * singletons on the main thread. When both checks report Available, it stores the default app,
 * marks WelrinorFire as available and queues LoadFirebase. If the second check fails, it marks
 * Firebase unavailable; if the first check fails, nothing is set.
 */
using UnityEngine;
using Firebase;
using Welrinor;
using SA.Analytics.Google;

namespace WelrinorFire
{
    public class WelrinorFireInitializer : WelrinorSingleton<WelrinorFireInitializer>
    {
        public void Initialize()
        {
            Debug.LogWarning("@@@@@ Firebase CheckAndFixDependenciesAsync");
            // The continuations may run off the Unity main thread, so the work that touches Unity
            // objects and other singletons is queued to the dispatcher.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(fixTask =>
            {
                if (fixTask.Result == DependencyStatus.Available)
                {
                    Debug.LogWarning("@@@@@ Firebase CheckDependenciesAsync");
                    FirebaseApp.CheckDependenciesAsync().ContinueWith(
                        task =>
                        {
                            var result = task.Result;

                            // If they are avalible, Initialize Firebase 
                            if (result == DependencyStatus.Available)
                            {
                                // Create and hold a reference to your FirebaseApp, if you want it.
                                WelrinorFire.app = FirebaseApp.DefaultInstance;
                                Debug.Log("Firebase App is Created: " + WelrinorFire.app.Name);
                                WelrinorFire.IsAvailable = true;

                                //load firebase components in main thread
                                WelrinorMainThreadDispatcher.Instance.Enqueue(LoadFirebase);
                            }
                            else
                            {
                                WelrinorFire.IsAvailable = false;
                                WelrinorLog.Error("@@@@@ Firebase : Could not resolve all dependencies: " + result.ToString());
                            }
                        });
                }
            });
        }

        void LoadFirebase()
        {
            WelrinorLog.Warn("@@@@@ LoadFirebase LoadFirebase ");
            // The guard means a second queued call does nothing. Because isInitialized is set
            // before the managers run, WelrinorFire.IsEnabled() is already true while they set up,
            // except on the Amazon runtime, so config reads go to Firebase.
            if (WelrinorFire.IsAvailable && ! WelrinorFire.isInitialized)
            {
                WelrinorLog.Warn("@@@@@ Initializing Firebase " );
                WelrinorFire.isInitialized = true;
                WelrinorFireAnalyticsManager.Instance.Initialize();
                WelrinorFireConfigManager.Instance.Initialize();
                WelrinorFireDynamicLinks.Instance.Initialize();
                WelrinorFirePushNotification.Instance.Initialize();
    
                // The initializer removes its own object one second after finishing its work.
                Destroy(gameObject, 1.0f);
            }
        }
    }
}
