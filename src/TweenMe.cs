using System;
using UnityEngine;

/// <summary>
/// Shows and hides its object with a scale tween: Show activates the object and scales it up from
/// nothing to its own size, Close scales it back down. Each calls back when its tween ends; a new
/// call stops the tween that is running, so its callback does not run.
/// </summary>
public class TweenMe : MonoBehaviour
{
    public enum ShowEffect { Scale0to1 }

    public ShowEffect showEffect = ShowEffect.Scale0to1;
    public float showTime = 0.3f;
    public float closeTime = 0.3f;

    private Vector3? size;
    private float shown = 1f;
    private int tweenId = -1;

    public void Show()
    {
        Show(null);
    }

    public void Show(Action onShown)
    {
        gameObject.SetActive(true);
        Play(0f, 1f, showTime, onShown);
    }

    public void Close()
    {
        Close(null);
    }

    public void Close(Action onClosed)
    {
        Play(shown, 0f, closeTime, onClosed);
    }

    /// <summary>Closes, then deactivates the object.</summary>
    public void CloseDisable()
    {
        Close(() => gameObject.SetActive(false));
    }

    private void Play(float from, float to, float time, Action onComplete)
    {
        if (size == null)
            size = transform.localScale;
        LeanTween.cancel(tweenId);
        tweenId = LeanTween.value(gameObject, value =>
        {
            shown = value;
            transform.localScale = size.Value * value;
        }, from, to, time).setOnComplete(onComplete).id;
    }
}
