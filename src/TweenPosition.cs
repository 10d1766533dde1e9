/*
 * Moves the object's local position through a list of points, one segment after another, with each
 * segment taking an equal share of duration and easing by animCurve. Tween sets the start and end
 * indices, the direction and the segment time. Update then interpolates, steps to the next segment
 * when one finishes, and invokes the callback after the last point. Keys A and B start a forward
 * or reverse run with the current settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    [SerializeField]
    private List<Vector3> points;
    [SerializeField]
    private float duration;
    [SerializeField]
    private AnimationCurve animCurve;
    [SerializeField]
    private bool isTweening;

    private int startIndex;
    private int endIndex;
    private float startTime;
    private float factor;
    private float singlePointDuration;

    private int direction = 1;
    private Action onTweenComplete;

    private void Update()
    {
        if (isTweening)
        {
            // Clamping to singlePointDuration lets the equality check below fire exactly once the
            // segment time has passed.
            var deltaTime = Mathf.Min(Time.time - startTime, singlePointDuration);

            factor = animCurve.Evaluate(deltaTime / singlePointDuration);

            // The curve value is not clamped, so a curve above 1 carries the position past the end
            // point.
            transform.localPosition = (points[startIndex] * (1f - factor)) + (points[endIndex] * factor);

            if (deltaTime == singlePointDuration)
            {
                transform.localPosition = (points[startIndex] * (1f - factor)) + (points[endIndex] * factor);

                startTime = Time.time;

                startIndex = endIndex;
                endIndex += direction;

                // endIndex leaves the list past the last point when going forward, or below zero
                // in reverse.
                if(endIndex < 0 || endIndex >= points.Count)
                {
                    isTweening = false;
                    onTweenComplete?.Invoke();
                }
            }
        }

        if(Input.GetKeyDown(KeyCode.A))
        {
            Tween();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            Tween(true);
        }
    }

    /// <summary>
    /// Cannot be call within second call cause the points does not reset.
    /// </summary>
    /// <param name="points">Points.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="callback">Callback.</param>
    public void Tween(List<Vector3> points, float duration, Action callback = null)
    {
        // The caller's list is kept by reference, so later edits to it change the path.
        this.points = points;
        this.duration = duration;
        Tween(callback: callback);
    }

    public void Tween(float duration, Action callback = null)
    {
        this.duration = duration;
        Tween(callback: callback);
    }

    public void Tween(bool reverse, float duration, Action callback = null)
    {
        this.duration = duration;
        Tween(reverse, callback);
    }

    public void Tween(bool reverse = false, Action callback = null)
    {
        // Fewer than two points gives no segment, so the call returns and the callback is never
        // invoked.
        if (points.Count <= 1)
        {
            return;
        }

        // With 4 points, reverse starts at index 3 heading to 2, while forward starts at 0 heading
        // to 1.
        startIndex = reverse == false ? 0 : points.Count - 1;
        endIndex = reverse == false ? 1: points.Count - 2;
        direction = reverse == false ? 1 : -1;

        // The duration is shared by the segments, one fewer than the points.
        singlePointDuration = duration / (points.Count - 1);

        transform.localPosition = points[startIndex];

        onTweenComplete = callback;
        startTime = Time.time;
        isTweening = true;
    }
}
