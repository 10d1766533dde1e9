using UnityEngine;
using Welrinor;

/// <summary>
/// The background music player: one looping clip at a time.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class BgMusicManager : WelrinorSingletonSafe<BgMusicManager>
{
    public void PlayGameClip(AudioClip clip)
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}
