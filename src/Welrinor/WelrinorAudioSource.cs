using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// The game's sound player, on top of an AudioSource.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class WelrinorAudioSource : MonoBehaviour
    {
        public float volume
        {
            get { return GetComponent<AudioSource>().volume; }
            set { GetComponent<AudioSource>().volume = value; }
        }
    }
}
