/*
 * Fades a WelrinorAudioSource's volume linearly from one value to another on unscaled time, so the
 * fade keeps running when Time.timeScale is zero. StartTween sets the start volume at once, and
 * Update lerps toward the end value, snapping to endVol on the last frame.
 */
using Welrinor;
using UnityEngine;

public class TweenVolume : MonoBehaviour
{
    [SerializeField]
    private WelrinorAudioSource audioSource;
    [SerializeField]
    private float delay;
    [SerializeField]
    private float duration;

    private float startVol;
    private float endVol;
    private float startTime;
    private bool isTweening;

    private void Awake()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<WelrinorAudioSource>();
        }
    }

    private void Update()
    {
        if (isTweening)
        {
            var deltaTime = Mathf.Min(Time.unscaledTime - startTime, duration);
            // For now, all fade. There are no other type of tween.
           audioSource.volume =  Mathf.Lerp(startVol, endVol, deltaTime / duration);
            if (deltaTime == duration)
            {
                // Stop tweening and set the volume
                isTweening = false;
                // The exact end value is written so the fade finishes on endVol.
                audioSource.volume = endVol;
            }
        }
    }

    public void StartTween(float from, float to, float d)
    {
        startTime = Time.unscaledTime;
        // set first.
        audioSource.volume = from;
        startVol = from; 
        endVol = to;
        // d replaces the serialized duration for this fade and any later one.
        duration = d;

        isTweening = true;
    }

}
