using System;
using System.Collections;

namespace Welrinor
{
    public class WelrinorTween : WelrinorSingleton<WelrinorTween>
    {
        /// <summary>
        /// Runs the action in the next frame.
        /// </summary>
        public void DelayFrame(Action action)
        {
            StartCoroutine(NextFrame(action));
        }

        private IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
