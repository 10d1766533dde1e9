/*
 * While enabled, registers with WelrinorEscape as an IEscape whose Escaped does nothing. On
 * disable it removes itself if WelrinorEscape still exists.
 */
using UnityEngine;

namespace Welrinor
{
    public class DisableWelrinorEscape : MonoBehaviour, IEscape
    {
        void IEscape.Escaped() { }

        private void OnEnable()
        {
            WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
        }

        private void OnDisable()
        {
            if (WelrinorSingleton<WelrinorEscape>.HasInstance)
            {
                WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
            }
        }
    }
}
