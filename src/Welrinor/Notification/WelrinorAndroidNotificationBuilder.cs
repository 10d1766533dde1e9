using UnityEngine;

namespace Welrinor.Notification
{
    /// <summary>
    /// What an Android local notification shows, and when: TimeInSeconds from now.
    /// </summary>
    public class WelrinorAndroidNotificationBuilder
    {
        public int Id;
        public int TimeInSeconds;
        public string Title;
        public string Message;
        public Color32 Color;
        public bool SoundPlay;
        public bool Vibration;
        public bool Lights;
        public string LargeIcon;
        public string SmallIcon;
        public string LargeBanner;
        public string SmallBanner;
        public Color32 TitleColor;
        public Color32 MessageColor;
        public string Sound;
    }
}
