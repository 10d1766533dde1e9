/*
 * Checks the tween and timer components by building each on a test object, advancing time with
 * Run, and asserting on the values they write partway through and after the end. A linear curve
 * makes expected midpoints simple fractions of the start and end values. Several tests start a
 * second tween on the same component to check that reversing or restarting resumes from the first
 * tween's end state and fires only the newly given callback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class TweenTests : EngineTest
{
    /// <summary>
    /// A new curve is built on each access. Its output equals normalised time, so half the duration
    /// means half the way.
    /// </summary>
    static AnimationCurve Linear => AnimationCurve.Linear(0, 0, 1, 1);

    [Fact]
    public void TweenScaleGrowsThenShrinksBack()
    {
        var tween = Build<TweenScale>(("animCurve", Linear));
        int done = 0;
        tween.StartTween(Vector3.one, Vector3.one * 2, 1f, () => done++);
        Run(0.5f);
        // After 0.5 of 1 second, the scale from 1 to 2 should sit near 1.5.
        Assert.InRange(tween.transform.localScale.x, 1.4f, 1.6f);
        // 1.1 seconds overshoots the duration, so the scale must land exactly on the target and
        // the callback must have fired once.
        Run(0.6f);
        Assert.Equal(Vector3.one * 2, tween.transform.localScale);
        Assert.Equal(1, done);
        Assert.False(tween.IsTweening);

        tween.ReverseTween(1f, () => done++);
        Run(1.1f);
        Assert.Equal(Vector3.one, tween.transform.localScale);
        Assert.Equal(2, done);
    }

    [Fact]
    public void TweenScaleShownOnEnableInALaterSceneRunsItsWholeDuration()
    {
        // Two seconds pass before the scene loads. A quarter second after loading the scale must
        // still be mid-way near 1.5, so earlier time must not count toward the tween.
        Run(2f);
        TweenScale tween = null;
        Engine.RegisterScene("Level", () => tween = Build<TweenScale>(("animCurve", Linear), ("showOnEnable", true), ("from", Vector3.one), ("to", Vector3.one * 2)));
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Run(0.25f);
        Assert.InRange(tween.transform.localScale.x, 1.4f, 1.6f);
    }

    [Fact]
    public void TweenPositionCrossesAllPointsInTheGivenDuration()
    {
        var tween = Build<TweenPosition>(("animCurve", Linear));
        bool done = false;
        var points = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        tween.Tween(points, 2f, () => done = true);
        // With three evenly spaced points over 2 seconds, 1.01 seconds should put the object near
        // the middle point at x = 1.
        Run(1.01f);
        Assert.InRange(tween.transform.localPosition.x, 0.95f, 1.05f);
        Run(1.05f);
        Assert.True(done);
        Assert.Equal(new Vector3(2, 0, 0), tween.transform.localPosition);

        done = false;
        // Passing true runs back along the same points, ending at the first one.
        tween.Tween(true, 2f, () => done = true);
        Run(2.1f);
        Assert.True(done);
        Assert.Equal(Vector3.zero, tween.transform.localPosition);
    }

    /// <summary>
    /// Two curves and two durations match the two segments between three points. The timing checks
    /// expect the 2-second total passed to Tween to drive the motion, not these 0.5 values.
    /// </summary>
    _TweenPosition BuildWaypointTween() => Build<_TweenPosition>(
        ("tweenCurves", new[] { new TweenCurve(), new TweenCurve() }),
        ("durations", new List<float> { 0.5f, 0.5f }),
        ("useLocalPosition", true),
        ("onReachWaypoint", new TweenPointReached()),
        ("onTweenComplete", new TweenComplete()));

    [Fact]
    public void WaypointTweenReportsWaypointsAndCompletes()
    {
        var tween = BuildWaypointTween();
        var reached = new List<int>();
        bool done = false;
        var points = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        tween.Tween(points, false, 2f, reached.Add, () => done = true);
        Run(1.01f);
        Assert.InRange(tween.transform.localPosition.x, 0.95f, 1.05f);
        Run(1.1f);
        Assert.True(done);
        // Only index 2 is recorded, so the middle point at index 1 raises no waypoint callback.
        Assert.Equal(new[] { 2 }, reached);
        Assert.Equal(new Vector3(2, 0, 0), tween.transform.localPosition);

        int completions = 0;
        // A null waypoint callback leaves the list unchanged, so the earlier callback is not kept
        // for this run.
        tween.Tween(points, false, 2f, null, () => completions++);
        Run(2.1f);
        Assert.Equal(1, completions);
        Assert.Equal(new[] { 2 }, reached);
    }

    [Fact]
    public void ReversedWaypointTweenRunsBackToTheFirstPoint()
    {
        var tween = BuildWaypointTween();
        var reached = new List<int>();
        bool done = false;
        var points = new List<Vector3> { Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        tween.Tween(points, true, 2f, reached.Add, () => done = true);
        Run(2.1f);
        // The reversed run must log no errors and report index 0, the first point.
        Assert.Empty(Errors());
        Assert.True(done);
        Assert.Equal(new[] { 0 }, reached);
        Assert.Equal(Vector3.zero, tween.transform.localPosition);
    }

    [Fact]
    public void ImageAlphaFadesOutOnEveryEnable()
    {
        var fade = Build<TweenImageAlpha>();
        var renderer = fade.GetComponent<CanvasRenderer>();
        Assert.Equal(Color.black.r, fade.GetComponent<Image>().color.r);
        // With no settings, the fade reaches zero alpha within 3.1 seconds.
        Run(3.1f);
        Assert.Equal(0f, renderer.GetAlpha());

        fade.gameObject.SetActive(false);
        // Toggling active restarts the fade, so at 1.5 seconds alpha is expected near half.
        fade.gameObject.SetActive(true);
        Run(1.5f);
        Assert.InRange(renderer.GetAlpha(), 0.4f, 0.6f);
    }

    [Fact]
    public void VolumeFadesInRealTimeEvenWhenGameTimeStops()
    {
        var go = new GameObject("music");
        var source = go.AddComponent<WelrinorAudioSource>();
        var tween = go.AddComponent<TweenVolume>();
        // With game time stopped, the volume still moves, so this fade must advance on unscaled
        // time.
        Time.timeScale = 0f;
        tween.StartTween(0f, 1f, 1f);
        Run(0.5f);
        Assert.InRange(source.volume, 0.4f, 0.6f);
        Run(0.6f);
        Assert.Equal(1f, source.volume);
    }

    [Fact]
    public void TweenNumberCountsUpToTheShownNumber()
    {
        var number = Build<TweenNumber>(false);
        number.Set("21000");
        number.gameObject.SetActive(true);
        Run(1.5f);
        // At 1.5 seconds the shown value must be strictly between the ends, proving it counts
        // rather than jumping.
        Assert.InRange(int.Parse(number.Get()), 1, 20999);
        Run(1.6f);
        Assert.Equal("21000", number.Get());
    }

    [Fact]
    public void TweenNumberLeavesTextThatIsNoPositiveNumber()
    {
        var number = Build<TweenNumber>(false);
        // Text that does not parse as a positive number is left as it is.
        number.Set("Soon");
        number.gameObject.SetActive(true);
        Run(1f);
        Assert.Equal("Soon", number.Get());
    }

    CountdownTimer BuildTimer(out TextMeshProUGUI text, out Image fill)
    {
        text = new GameObject("time").AddComponent<TextMeshProUGUI>();
        fill = new GameObject("fill").AddComponent<Image>();
        return Build<CountdownTimer>(false, ("timeText", text), ("fillImage", fill));
    }

    [Fact]
    public void CountdownShowsSecondsThenHidesAndCallsBackOnce()
    {
        var timer = BuildTimer(out var text, out var fill);
        int done = 0;
        // Starting the timer activates its object.
        timer.StartTimer(3f, () => done++);
        Assert.True(timer.gameObject.activeSelf);
        Run(1.5f);
        // 1.5 of 3 seconds remain. The text shows 1, dropping the fraction, and the fill is about
        // half.
        Assert.Equal("1", text.text);
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        Run(1.6f);
        Assert.False(timer.gameObject.activeSelf);
        // An extra second after hiding checks that the callback is not repeated.
        Run(1f);
        Assert.Equal(1, done);
    }

    [Fact]
    public void CountdownStoppedEarlyNeverCallsBack()
    {
        var timer = BuildTimer(out _, out _);
        bool done = false;
        timer.StartTimer(2f, () => done = true);
        Run(1f);
        // Stopping early leaves the object active and suppresses the callback.
        timer.Stop();
        Run(2f);
        Assert.False(done);
        Assert.True(timer.gameObject.activeSelf);
    }
}
