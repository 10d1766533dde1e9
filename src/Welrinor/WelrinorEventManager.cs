using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    /// <summary>
    /// Named timers on the device clock, kept in ObscuredPrefs: an event is ready once its time is
    /// up.
    /// </summary>
    public class WelrinorEventManager : WelrinorSingleton<WelrinorEventManager>
    {
        private const string KEY = "WelrinorEventManager.";

        /// <summary>
        /// An event never registered is ready only when readyIfNew is set.
        /// </summary>
        public bool IsReady(string key, bool readyIfNew = true)
        {
            if (!ObscuredPrefs.HasKey(KEY + key))
            {
                return readyIfNew;
            }
            return GetTimeRemaining(key) <= TimeSpan.Zero;
        }

        public TimeSpan GetTimeRemaining(string key)
        {
            if (!ObscuredPrefs.HasKey(KEY + key))
            {
                return TimeSpan.Zero;
            }
            TimeSpan left = new DateTime(ObscuredPrefs.GetLong(KEY + key), DateTimeKind.Utc) - UnbiasedTime.Instance.UtcNow();
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }

        /// <summary>
        /// The event is ready again the given seconds from now.
        /// </summary>
        public void ResetRegisterEvent(string key, float seconds)
        {
            DateTime end = UnbiasedTime.Instance.UtcNow().AddSeconds(seconds);
            ObscuredPrefs.SetLong(KEY + key, end.Ticks);
        }

        /// <summary>
        /// The event is ready again at the given end, but no later than the given seconds from now.
        /// </summary>
        public void ResetEventTo(string key, int seconds, DateTime end)
        {
            DateTime latest = UnbiasedTime.Instance.UtcNow().AddSeconds(seconds);
            ObscuredPrefs.SetLong(KEY + key, (end < latest ? end : latest).Ticks);
        }

        public void ResetRegisterEventHours(string key, float hours)
        {
            ResetRegisterEvent(key, hours * 3600f);
        }
    }
}
