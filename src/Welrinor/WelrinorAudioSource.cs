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

        public void Play(AudioClip clip, float volume, bool loop)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        public void Stop()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
