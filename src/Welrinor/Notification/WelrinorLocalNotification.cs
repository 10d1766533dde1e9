/*
 * Schedules, repeats, cancels and clears Android local notifications, and creates notification
 * channels, by calling static methods of a Java plugin class through AndroidJavaClass. Each public
 * method builds a new AndroidJavaClass and passes its arguments by position, so the order here
 * must match the plugin's Java signatures. ToInt packs colors into RGB ints, PopulateActions turns
 * NotificationAction arrays into a Java ArrayList, and the app's bundle identifier goes with the
 * schedule and channel calls. Times are converted to milliseconds first, and the scheduling
 * methods return the id used so that it can later be passed to CancelNotification.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using Welrinor.LocalNotification;
using Debug = UnityEngine.Debug;

namespace Welrinor.Notification
{
    //Send local notifications on Android through the native notification plugin.

    public class WelrinorLocalNotification
    {
        /// <summary>
        /// CreateChannel casts these to int, so the numbers listed here are the values the plugin
        /// receives.
        /// </summary>
        public enum Importance
        {
            None = 0,
            Min = 1,
            Low = 2,
            Default = 3,
            High = 4,
            Max = 5
        }
        /// <summary>
        /// The Java classes the plugin calls go to; these strings must match the package and class
        /// names in the Android plugin.
        /// </summary>
        private static string fullClassName = "com.welrinor.unitynotification.UnityNotificationManager";
        private static string actionClassName = "com.welrinor.unitynotification.NotificationAction";
		/// <summary>
		/// Read from Application.identifier on each use and passed to the schedule and channel
		/// calls.
		/// </summary>
		private static string bundleIdentifier { get { return Application.identifier;  }}

        //Get notification id of notification that opened this app
        public static int GetAppLaunchNotificationId()
        {
            // Stays -1 unless the plugin call replaces it with the id of the notification that
            // opened the app.
            int id = -1;
            var pluginClass = new AndroidJavaClass(fullClassName);
            if (pluginClass != null)
                id = pluginClass.CallStatic<int>("GetOpenedNotificationID");
            return id;
        }
		/// <summary>
		/// Schedules the local notification.
		/// </summary>
		/// <returns>The local notification.</returns>
		/// <param name="builder">Builder.</param>
		/// <param name="actions">Actions.</param>
		public static int ScheduleLocalNotification(WelrinorAndroidNotificationBuilder builder, params NotificationAction[] actions)
        {
			// The long literal 1000L makes the delay a long in milliseconds, so 60 s becomes
			// 60000, and the channel is fixed to default.
			return SendNotification(builder.Id, builder.TimeInSeconds * 1000L,builder.Title, builder.Message, builder.Color,
			                        builder.SoundPlay, builder.Vibration, builder.Lights, builder.LargeIcon, builder.SmallIcon,
			                        builder.LargeBanner, builder.SmallBanner,
			                        builder.TitleColor, builder.MessageColor, builder.Sound, "default", actions);
        }

        //Schedule a notification that fires after delayMs, include bundle id of the app
		public static int SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound, 
		                                   bool vibrate, bool lights, string bigIcon, string smallIcon, string largeBg, 
		                                   string smallBg, Color32 titleColor, Color32 messageColor, string soundName = null, 
		                                   string channel = "default", params NotificationAction[] actions)
        {
            var pluginClass = new AndroidJavaClass(fullClassName);
            // Arguments are positional and must match the Java SetNotification signature. Sound
            // and lights are sent as 1 or 0, and the three colors as packed RGB ints.
            if (pluginClass != null)
				pluginClass.CallStatic("SetNotification", id, delayMs, title, message, message, sound ? 1 : 0, soundName, vibrate, lights ? 1 : 0, 
				                       bigIcon, smallIcon, largeBg, smallBg, ToInt(titleColor), ToInt(messageColor), ToInt(bgColor), bundleIdentifier, channel, PopulateActions(actions));
			// Returns the caller's id unchanged so it can be used for cancelling.
			return id;
        }

        /// <summary>
        /// Sends notification that repeats
        /// </summary>
        /// <param name="delay">How long to before first notification fires (if this is same as timeout, it's delayed displaying)</param>
        /// <param name="timeout">Time between repeating notification</param>
        public static int SendRepeatingNotification(TimeSpan delay, TimeSpan timeout, string title, string message, Color32 bgColor, 
                                                    bool sound, bool vibrate, bool lights, string bigIcon, string smallIcon, 
                                                    string largeBg, string smallBg, Color32 titleColor, Color32 messageColor, 
                                                    string soundName = null, string channel = "default", params NotificationAction[] actions)
        {
            // The caller supplies no id, so a random non-negative int is used and returned for
            // cancelling.
            var id = new System.Random().Next();
            // The cast happens before the multiply, so fractional seconds are dropped and 1.5 s
            // becomes 1000 ms.
            return SendRepeatingNotification(id, (long)delay.TotalSeconds * 1000, (long)timeout.TotalSeconds * 1000, title, message, bgColor, sound, vibrate, lights, bigIcon, smallIcon, 
                                             largeBg, smallBg, titleColor, messageColor, soundName, channel, actions);
        }

		public static int SendRepeatingNotification(int id,TimeSpan delay, TimeSpan timeout,
		                                            string title, string message, Color32 bgColor,
		                                            bool sound, bool vibrate, bool lights, string bigIcon,
		                                            string smallIcon,string largeBg, string smallBg,
		                                            Color32 titleColor, Color32 messageColor,
		                                            string soundName = null, string channel = "default", params NotificationAction[] actions)
        {
			// Uses the same seconds-to-milliseconds conversion as the overload above and keeps the
			// caller's id.
			return SendRepeatingNotification(id,(long)delay.TotalSeconds * 1000, (long)timeout.TotalSeconds * 1000,
			                                 title, message, bgColor,
			                                 sound, vibrate, lights, bigIcon,
			                                 smallIcon,largeBg, smallBg,
			                                 titleColor, messageColor,
			                                 soundName, channel, actions);
        }

		public static int SendRepeatingNotification(int id, long delayMs, long timeoutMs,
		                                            string title, string message, Color32 bgColor,
		                                            bool sound, bool vibrate, bool lights, string bigIcon,
		                                            string smallIcon, string largeBg, string smallBg,
		                                            Color32 titleColor, Color32 messageColor,
		                                            string soundName = null, string channel = "default", params NotificationAction[] actions)
        {
			var pluginClass = new AndroidJavaClass(fullClassName);
			// timeoutMs sets the interval between repeats and is sent after the message. Sound,
			// vibrate and lights are each sent as 1 or 0.
			if (pluginClass != null)
				pluginClass.CallStatic("SetRepeatingNotification", id, delayMs, title, message, message, timeoutMs, sound ? 1 : 0, soundName, vibrate ? 1 : 0, lights ? 1 : 0,
				                       bigIcon, smallIcon, largeBg, smallBg, ToInt(titleColor), ToInt(messageColor), ToInt(bgColor), bundleIdentifier, channel, PopulateActions(actions));
			return id;
        }
        
        //Cancel pending notification on next fire by id
        public static void CancelNotification(int id)
        {
            // Cancels the scheduled notification with this id through the plugin, and the ids come
            // from the scheduling methods' return values.
            var pluginClass = new AndroidJavaClass(fullClassName);
            if (pluginClass != null)
                pluginClass.CallStatic("CancelPendingNotification", id);
        }

        //Clear all notifications currently showing on the status bar for this app
        public static void ClearNotifications()
        {
            var pluginClass = new AndroidJavaClass(fullClassName);
            if (pluginClass != null)
                pluginClass.CallStatic("ClearShowingNotifications");
        }
        
        //Create a new notification channel for grouping and applying properties to more than one notification
        public static void CreateChannel(string identifier, string name, string description, Color32 lightColor, bool enableLights = true,
                                         string soundName = null, Importance importance = Importance.Default, 
                                         bool vibrate = true, long[] vibrationPattern = null)
        {
            var pluginClass = new AndroidJavaClass(fullClassName);
            // Importance is sent as its int value, and enableLights and vibrate as 1 or 0. A null
            // vibrationPattern is passed on as it is.
            if (pluginClass != null)
                pluginClass.CallStatic("CreateChannel", identifier, name, description, (int)importance, soundName, enableLights ? 1 : 0, ToInt(lightColor), 
                                       vibrate ? 1 : 0, vibrationPattern, bundleIdentifier);
        }
        
        /// <summary>
        /// Packs red, green and blue into one int as 0xRRGGBB and drops alpha, so r 255, g 128, b 0
        /// gives 16711680 + 32768 + 0 = 16744448.
        /// </summary>
        private static int ToInt(Color32 color)
        {
            return (color.r << 16) + (color.g << 8) + color.b;
        }

        private static AndroidJavaObject PopulateActions(NotificationAction[] actions)
        {
            // Stays null when the array is empty, so in that case the plugin receives null instead
            // of an empty list.
            AndroidJavaObject notificationActions = null;

            if (actions.Length > 0)
            {
                notificationActions = new AndroidJavaObject("java.util.ArrayList");

                for (int i = 0; i < actions.Length; i++)
                {
                    // Null entries are skipped, so the list can end up shorter than the array.
                    if (actions[i] != null)
                    {
                        var action = actions[i];
                        // The using block releases the C# wrapper once the object has been added
                        // to the Java list.
                        using (var actionObj = new AndroidJavaObject(actionClassName))
                        {
                            if (actionObj != null)
                            {
                                actionObj.Call("setIdentifier", action.Identifier);
                                actionObj.Call("setTitle", action.Title);
                                actionObj.Call("setIcon", action.Icon);
                                actionObj.Call("setForeground", action.Foreground);
                                actionObj.Call("setGameObject", action.GameObject);
                                actionObj.Call("setHandlerMethod", action.HandlerMethod);
                                // The Java add method returns a boolean, which is why this uses
                                // Call<bool>.
                                notificationActions.Call<bool>("add", actionObj);
                            }
                        }
                    }
                }
            }

            return notificationActions;
        }
    }
}
