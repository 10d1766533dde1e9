using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Stops and restarts game time.
    /// </summary>
    public class TimeScalor : WelrinorSingleton<TimeScalor>
    {
        public void StopTime()
        {
            Time.timeScale = 0f;
        }

        public void StartTime()
        {
            Time.timeScale = 1f;
        }
    }
}
