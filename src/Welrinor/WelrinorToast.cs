using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// A short message that shows for some seconds, then hides.
    /// </summary>
    public class WelrinorToast : WelrinorSingletonSafe<WelrinorToast>
    {
        public WelrinorText text;

        public void ShowWelrinor(string message)
        {
            Show(message, 2);
        }

        public void Show(string message, int seconds)
        {
            text.Set(message);
            gameObject.SetActive(true);
            LeanTween.cancel(gameObject);
            LeanTween.delayedCall(gameObject, seconds, () => gameObject.SetActive(false)).setIgnoreTimeScale(true);
        }
    }
}
