// Stand-in for the LeanTween tweening library: values move over the frame loop, then the
// completion callbacks run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    static int nextId;

    public readonly int id = ++nextId;
    internal GameObject owner;
    internal float from, to, duration, delay, elapsed;
    internal bool ignoreTimeScale;
    internal Action<float> onUpdate;
    internal Action onComplete, onStart;
    internal LeanTweenType ease;

    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { ignoreTimeScale = useEstimatedTime; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    /// <summary>Kept only: values move linearly.</summary>
    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    /// <summary>Moves the tween on by one frame; true once it has finished and called back.</summary>
    internal bool Step()
    {
        if (owner is object && owner == null) return true;
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay) return false;
        if (onStart != null) { Action start = onStart; onStart = null; start(); }
        float t = duration <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
        onUpdate?.Invoke(from + (to - from) * t);
        if (t < 1f) return false;
        onComplete?.Invoke();
        return true;
    }
}

/// <summary>Cubic Bezier curves given as start, control, control, end (four points a curve).</summary>
public class LTBezierPath
{
    readonly Vector3[] pts;

    public LTBezierPath(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        int curves = pts.Length / 4;
        int i = Mathf.Min((int)(ratio * curves), curves - 1);
        float t = ratio * curves - i, u = 1 - t;
        Vector3 a = pts[4 * i], b = pts[4 * i + 1], c = pts[4 * i + 2], d = pts[4 * i + 3];
        return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
    }
}

public enum LeanTweenType { notUsed, linear, easeOutQuad, easeInQuad, easeInOutQuad, easeOutQuart, easeOutExpo, easeInBack, easeOutBack, animationCurve }

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    static LTDescr Add(GameObject owner, float duration, Action<float> onUpdate, float from = 0f, float to = 1f)
    {
        if (!hooked)
        {
            hooked = true;
            Engine.frameHooks.Add(Update);
            Engine.resetHooks.Add(() => { tweens.Clear(); hooked = false; });
        }
        var tween = new LTDescr { owner = owner, duration = duration, onUpdate = onUpdate, from = from, to = to };
        tweens.Add(tween);
        return tween;
    }

    static void Update()
    {
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            bool finished = true;
            try { finished = tween.Step(); }
            catch (Exception e) { Debug.LogException(e); }
            if (finished) tweens.Remove(tween);
        }
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) =>
        Add(gameObject, delayTime, null).setOnComplete(callback);

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(gameObject, time, callOnUpdate, from, to);

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3? from = null;
        return Add(gameObject, time, t => gameObject.transform.position = Vector3.Lerp(from ??= gameObject.transform.position, to, t));
    }

    public static LTDescr move(GameObject gameObject, LTBezierPath to, float time) =>
        Add(gameObject, time, t => gameObject.transform.position = to.point(t));

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time)
    {
        Vector3? from = null;
        return Add(rectTransform.gameObject, time, t => rectTransform.localScale = Vector3.Lerp(from ??= rectTransform.localScale, to, t));
    }

    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.id == uniqueId);

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.owner, gameObject));

    public static bool isTweening(GameObject gameObject) => tweens.Exists(t => ReferenceEquals(t.owner, gameObject));
}
