// Stand-in for the LeanTween tweening library: values move over the frame loop, then the
// completion callbacks run.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { notUsed, linear, easeOutQuart = 5, easeOutExpo, easeInBack, easeOutBack, animationCurve }

/// <summary>Cubic Bézier curves given as LeanTween takes them, four points a curve: start, end
/// control, start control, end.</summary>
public class LTBezierPath
{
    readonly Vector3[] pts;

    public LTBezierPath(Vector3[] pts) { this.pts = pts; }

    public Vector3 point(float ratio)
    {
        int curves = pts.Length / 4;
        // The ratio is split evenly among the curves, whatever their lengths, whereas LeanTween
        // spaces it by curve length: with 2 curves, ratio 0.75 gives i = 1 and t = 0.5, the middle
        // of the second curve.
        int i = Mathf.Min((int)(ratio * curves), curves - 1);
        float t = ratio * curves - i, u = 1 - t;
        Vector3 a = pts[4 * i], b = pts[4 * i + 2], c = pts[4 * i + 1], d = pts[4 * i + 3];
        return a * (u * u * u) + b * (3 * u * u * t) + c * (3 * u * t * t) + d * (t * t * t);
    }
}

public class LTDescr
{
    static int nextId;

    public readonly int id = ++nextId;
    internal GameObject owner;
    internal float from, to, duration, delay, elapsed;
    internal bool ignoreTimeScale;
    internal Action<float> onUpdate;
    internal Action onComplete, onStart, begin;
    internal bool started;
    internal float overshoot = 1f;
    internal Func<float, float> ease = t => t;

    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { ignoreTimeScale = useEstimatedTime; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }
    public LTDescr setEaseOutBack() => setEase(LeanTweenType.easeOutBack);
    public LTDescr setEase(AnimationCurve curve) { ease = curve.Evaluate; return this; }

    public LTDescr setEase(LeanTweenType easeType)
    {
        float s = 1.70158f;
        switch (easeType)
        {
            case LeanTweenType.easeOutQuart: ease = t => 1 - (1 - t) * (1 - t) * (1 - t) * (1 - t); break;
            case LeanTweenType.easeInBack: ease = t => t * t * ((s * overshoot + 1) * t - s * overshoot); break;
            case LeanTweenType.easeOutBack: ease = t => { t -= 1; return t * t * ((s * overshoot + 1) * t + s * overshoot) + 1; }; break;
            case LeanTweenType.easeOutExpo: ease = t => t < 1f ? 1f - (float)Math.Pow(2, -10 * t) : 1f; break;
            default: ease = t => t; break;
        }
        return this;
    }

    /// <summary>Moves the tween on by one frame; true once it has finished and called back.</summary>
    internal bool Step()
    {
        if (owner is object && owner == null) return true;
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (elapsed < delay) return false;
        if (!started) { started = true; begin?.Invoke(); onStart?.Invoke(); }
        float t = duration <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
        onUpdate?.Invoke(from + (to - from) * ease(t));
        if (t < 1f) return false;
        onComplete?.Invoke();
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static bool hooked;

    static LeanTween() => Engine.resetHooks.Add(() => { tweens.Clear(); hooked = false; });

    static LTDescr Add(GameObject owner, float duration, Action<float> onUpdate, float from = 0f, float to = 1f)
    {
        if (!hooked)
        {
            hooked = true;
            Engine.frameHooks.Add(Update);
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
            // Unlike LeanTween, where an exception thrown by a tween's callback escapes its
            // update, here it is logged, that tween is dropped because finished stays true, and
            // the remaining tweens still step this frame.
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

    public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time) =>
        Add(gameObject, time, t => callOnUpdate(Vector2.Lerp(from, to, t)));

    public static LTDescr move(GameObject gameObject, LTBezierPath path, float time) =>
        Add(gameObject, time, t => gameObject.transform.position = path.point(t));

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        From(gameObject, time, () => gameObject.transform.position, (a, t) => gameObject.transform.position = a + (to - a) * t);

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
        From(gameObject, time, () => gameObject.transform.localPosition, (a, t) => gameObject.transform.localPosition = a + (to - a) * t);

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        From(gameObject, time, () => gameObject.transform.localScale, (a, t) => gameObject.transform.localScale = a + (to - a) * t);

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) =>
        scale(rectTransform.gameObject, to, time);

    public static LTDescr rotateY(GameObject gameObject, float to, float time) =>
        From(gameObject, time, () => gameObject.transform.localEulerAngles,
            (a, t) => gameObject.transform.localEulerAngles = new Vector3(a.x, a.y + (to - a.y) * t, a.z));

    /// <summary>Tweens the colour of the object's SpriteRenderer.</summary>
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
        Color from = default;
        LTDescr tween = Add(gameObject, time, t => renderer.color = Color.Lerp(from, to, t));
        tween.begin = () => from = renderer.color;
        return tween;
    }

    /// <summary>A tween from the value that the getter gives when the tween starts.</summary>
    static LTDescr From(GameObject gameObject, float time, Func<Vector3> get, Action<Vector3, float> set)
    {
        Vector3 from = default;
        LTDescr tween = Add(gameObject, time, t => set(from, t));
        tween.begin = () => from = get();
        return tween;
    }

    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.id == uniqueId);

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => ReferenceEquals(t.owner, gameObject));
}
