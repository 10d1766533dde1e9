using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds the buttons of a tutorial to its close action; taps are taken only once the tutorial has
/// been shown for its minimum time.
/// </summary>
public class ButtonEventBinder : MonoBehaviour
{
    public void BindEvent(Action action, float minDuration)
    {
        float boundAt = Time.time;
        foreach (var button in GetComponentsInChildren<Button>(true))
        {
            button.onClick.AddListener(() =>
            {
                if (Time.time - boundAt >= minDuration)
                    action();
            });
        }
    }
}
