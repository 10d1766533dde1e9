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

        /// <summary>
        /// Makes sure the AudioSource is there, for a player added at run time.
        /// </summary>
        public void Check()
        {
            if (GetComponent<AudioSource>() == null)
                gameObject.AddComponent<AudioSource>();
        }

        public void Play(AudioClip clip, float volume, bool loop = false)
        {
            var source = GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        public void PlayOneShot(AudioClip clip, float volume)
        {
            GetComponent<AudioSource>().PlayOneShot(clip, volume);
        }

        public void Stop()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
