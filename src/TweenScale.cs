/*
 * Scales the object between from and to over duration, eased by animCurve. Update writes the
 * interpolated scale each frame until the time is up, then invokes the stored callback. StartTween
 * runs from to to, ReverseTween runs to to from, and DelayTween waits before a forward run; each
 * call resets the start time and replaces the callback. showOnEnable starts a forward run whenever
 * the object is enabled.
 */
using System;
using System.Collections;
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    [SerializeField]
    private Vector3 from;
    [SerializeField]
    private Vector3 to;
    [SerializeField]
    private float duration = 0.5f;
    [SerializeField]
    private AnimationCurve animCurve;
    [SerializeField]
    private bool isTweening;
    [SerializeField]
    private bool showOnEnable;

    private Vector3 start;
    private Vector3 end;
    private float startTime;
    private float factor;
    [SerializeField]
    private Action onComplete;

    public bool IsTweening
    {
        get
        {
            return isTweening;
        }
    }

    private void Start()
    {
        // Start uses Time.time as the tweens do, so a tween started in OnEnable keeps its timing.
        startTime = Time.time;
    }

    private void OnEnable()
    {
        if (showOnEnable == true)
        {
            // This callback only writes a log line when the run ends.
            StartTween(
                        () =>
                        {
                            Debug.Log("OnEnable");
                        }
                      );
        }
    }

    private void Update()
    {

        if (isTweening)
        {
            var deltaTime = Mathf.Min(Time.time - startTime, duration);

            factor = animCurve.Evaluate(deltaTime / duration);

            transform.localScale = (start * (1f - factor)) + (end * factor);

            // Because deltaTime is clamped to duration, this equality holds on the first frame at
            // or past the end, so the final curve value is set exactly once.
            if (deltaTime == duration)
            {
                transform.localScale = (start * (1f - factor)) + (end * factor);
                isTweening = false;
                onComplete?.Invoke();
            }
        }
    }

    public void StartTween(Vector3 start, Vector3 end, float duration, Action callback = null)
    {
        this.from = start;
        this.to = end;
        this.duration = duration;
        StartTween(callback: callback);
    }

    public void StartTween(float duration, Action callback = null)
    {
        this.duration = duration;
        StartTween(callback: callback);
    }

    public void StartTween(Action callback = null)
    {
        // start and end are copied from from and to, so ReverseTween can swap them without
        // changing the serialized pair.
        start = from;
        end = to;
        transform.localScale = from;
        onComplete = callback;
        isTweening = true;
        startTime = Time.time;
    }

    /// <summary>
    /// A plain StartTween() call binds to this overload, which forwards with no callback.
    /// </summary>
    public void StartTween()
    {
        StartTween(callback: null);
    }

    public void ReverseTween(float duration, Action callback = null)
    {
        this.duration = duration;
        ReverseTween(callback: callback);
    }

    public void ReverseTween(Action callback = null)
    {
        start = to;
        end = from;
        transform.localScale = start;
        onComplete = callback;
        isTweening = true;
        startTime = Time.time;
    }

    public void DelayTween(float delaySecond, Action callback = null)
    {
        // The callback is held in onComplete until Delay passes it to StartTween; any other tween
        // call during the wait replaces it.
        onComplete = callback;
        StartCoroutine(Delay(delaySecond));
    }

    private IEnumerator Delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StartTween(onComplete);
    }
}
