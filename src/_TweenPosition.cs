/*
 * Moves an object's world or local position through waypoints, one segment at a time. Each axis
 * eases by its own curve, and each segment's time is its fraction in durations times
 * totalDuration. Tween replaces the runtime listeners, picks the direction, places the object on
 * the first waypoint and starts the clock. Update then interpolates, and at each segment end it
 * either raises onReachWaypoint with the new index and starts the next segment, or raises
 * onTweenComplete and stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

#region Public class and enum.

public class _TweenPosition : MonoBehaviour
{
    [SerializeField]
    TweenCurve[] tweenCurves;
    [SerializeField]
    List<Vector3> waypoints;
    [SerializeField, Range(0f, 1f)]
    List<float> durations;
    [SerializeField]
    float totalDuration;

    [Header("Property Booleans")]
    [SerializeField]
    bool deactiveOnEnd;
    [SerializeField]
    bool useLocalPosition;
    [SerializeField]
    bool setCurrentPositionAsStart;

    [Header("Events")]
    [SerializeField]
    TweenPointReached onReachWaypoint;
    [SerializeField]
    TweenComplete onTweenComplete;

    bool isTweening;
    /// <summary>
    /// Index into durations, counted in the order segments are travelled, so in reverse the first
    /// fraction times the segment that leaves the last waypoint.
    /// </summary>
    int durationIndex;
    float startTime;
    float singlePointDuration;
    Vector3 startPosition;
    Vector3 endPosition;
    Vector3 tempPosition;
    /// <summary>
    /// During a segment, this is the index of the waypoint being headed for.
    /// </summary>
    int currentWaypoint;
    int tweenDirection = 1;

    Vector3 FinalPosition
    {
        set
        {
            if (useLocalPosition) transform.localPosition = value;
            else transform.position = value;
        }

    }

    private void Update()
    {
        if (isTweening)
        {
            // Clamping lets the equality check below fire exactly when the segment's time has
            // passed.
            var deltaTime = Mathf.Min(Time.time - startTime, singlePointDuration);
            
            // Segment i joins waypoints i and i+1, whichever way the tween runs.
            var deltaX = tweenCurves[Mathf.Min(currentWaypoint, currentWaypoint - tweenDirection)].x.Evaluate(deltaTime / singlePointDuration);
            // Forward from 2 to 3 gives Min(3, 2) = 2, and reverse from 3 to 2 gives Min(2, 3) =
            // 2, so both use curve 2.
            var deltaY = tweenCurves[Mathf.Min(currentWaypoint, currentWaypoint - tweenDirection)].y.Evaluate(deltaTime / singlePointDuration);
            var deltaZ = tweenCurves[Mathf.Min(currentWaypoint, currentWaypoint - tweenDirection)].z.Evaluate(deltaTime / singlePointDuration);

            FinalPosition = GetEvaluatedValue(startPosition, endPosition, deltaX, deltaY, deltaZ);

            if (deltaTime == singlePointDuration)
            {
                FinalPosition = GetEvaluatedValue(startPosition, endPosition, deltaX, deltaY, deltaZ);

                // The waypoint just reached becomes the next start, so it must be read before
                // currentWaypoint advances.
                startPosition = waypoints[currentWaypoint];
                currentWaypoint += tweenDirection;

                if (currentWaypoint < 0 || currentWaypoint >= waypoints.Count)
                {
                    onTweenComplete.Invoke();
                    isTweening = false;
                    // With deactiveOnEnd clear, this sets the object active, so it stays visible.
                    this.gameObject.SetActive(!deactiveOnEnd);
                }
                else
                {
                    onReachWaypoint.Invoke(currentWaypoint);
                    startTime = Time.time;
                    endPosition = waypoints[currentWaypoint];
                    durationIndex++;
                    // With totalDuration 2 and durations 0.25 and 0.75, the segments last 0.5 and
                    // 1.5 seconds; durations needs one entry per segment.
                    singlePointDuration = totalDuration * durations[durationIndex];
                }
            }
        }
    }

    Vector3 GetEvaluatedValue(Vector3 start, Vector3 end, float xFactor, float yFactor, float zFactor)
    {
        Vector3 retV = Vector3.zero;
        retV.x = GetEvaluatedValue(start.x, end.x, xFactor);
        retV.y = GetEvaluatedValue(start.y, end.y, yFactor);
        retV.z = GetEvaluatedValue(start.z, end.z, zFactor);
        return retV;
    }

    float GetEvaluatedValue(float start, float end, float factor)
    {
        // Unclamped linear blend, so a curve value above 1 or below 0 carries the axis past its
        // end or start; factor 0.5 from 0 to 10 gives 5.
        return start * (1f - factor) + (end * factor);
    }

    //Reachpoint handler will be executed after reaching other point. Complete handler execute after tween ends.
    public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, Action<int> onReachPoint, Action onComplete)
    {
        // The handlers of an earlier call are removed, so only this call's handlers fire.
        onReachWaypoint.RemoveAllListeners();
        onTweenComplete.RemoveAllListeners();
        if (onReachPoint != null)
        {
            onReachWaypoint.AddListener((point) => onReachPoint(point));
        }

        if (onComplete != null)
        {
            onTweenComplete.AddListener(() => onComplete());
        }

        durationIndex = 0;

        // The caller's list is kept by reference, so later edits to it change the path.
        waypoints = pointsToTravel;
        tweenDirection = reverse ? -1 : 1;
        currentWaypoint = tweenDirection == 1 ? 0 : waypoints.Count - 1;
        totalDuration = duration;
        // The first segment uses durations[0] whichever direction is chosen.
        singlePointDuration = totalDuration * durations[durationIndex];

        startPosition = waypoints[currentWaypoint];
        currentWaypoint += tweenDirection;

        // Needs at least two waypoints, because the waypoint after the start is read straight
        // away.
        endPosition = waypoints[currentWaypoint];
        FinalPosition = startPosition;

        startTime = Time.time;
        isTweening = true;
    }

    public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, Action<int> onPointReach)
    {
        Tween(pointsToTravel, reverse, duration, onPointReach, null);
    }

    public void Tween(List<Vector3> pointsToTravel, bool reverse, float duration, Action onComplete)
    {
        Tween(pointsToTravel, reverse, duration, null, onComplete);
    }

    public void Tween(bool reverse, float duration, Action onComplete = null)
    {
        Tween(waypoints, reverse, duration, null, onComplete);
    }

    public void Tween(bool reverse)
    {
        // Reuses both the stored waypoints and the last totalDuration.
        Tween(waypoints, reverse, totalDuration, null, null);
    }
}
#endregion

#region Private class and enum
[Serializable]
class TweenCurve
{
    /// <summary>
    /// Each axis defaults to a straight 0-to-1 line, which gives plain linear motion.
    /// </summary>
    public AnimationCurve x = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve y = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve z = AnimationCurve.Linear(0, 0, 1, 1);
}
#endregion

#region Events
/// <summary>
/// Concrete subclasses of the UnityEvent types, so the event fields can be serialized and shown in
/// the inspector.
/// </summary>
[Serializable]
public class TweenPointReached : UnityEvent<int>
{

}

[Serializable]
public class TweenComplete : UnityEvent
{

}
#endregion
