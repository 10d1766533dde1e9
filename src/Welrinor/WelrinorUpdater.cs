using System.Collections;
using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Calls WelrinorUpdate once when enabled and then every second of real time, for timers and
    /// countdown labels that need no per-frame update.
    /// </summary>
    public class WelrinorUpdater : MonoBehaviour
    {
        private const float INTERVAL = 1f;

        private Coroutine updater;

        protected void OnEnable()
        {
            updater = StartCoroutine(UpdateLoop());
        }

        protected void OnDisable()
        {
            if (updater != null)
            {
                StopCoroutine(updater);
                updater = null;
            }
        }

        private IEnumerator UpdateLoop()
        {
            while (true)
            {
                WelrinorUpdate();
                yield return new WaitForSecondsRealtime(INTERVAL);
            }
        }

        protected virtual void WelrinorUpdate()
        {
        }
    }
}
