using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The endless bonus-mode run: how long it has been played.
    /// </summary>
    public class NGameplayController : WelrinorSingletonScene<NGameplayController>
    {
        public float GameplayDuration { get; private set; }

        private void Update()
        {
            GameplayDuration += Time.deltaTime;
        }
    }
}
