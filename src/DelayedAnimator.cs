/*
 * Keeps the listed Animators off whenever this object is enabled and turns them on after delay
 * seconds. Each animator's object is toggled off and on again so its animation restarts.
 */
using UnityEngine;

public class DelayedAnimator : MonoBehaviour
{
    public Animator[] animators;
    public float delay = 1;

    void OnEnable()
    {
        Deactivate();
        // Calling OnDisable cancels any delayed Activate left from an earlier enable, so only one
        // is pending.
        OnDisable();
        LeanTween.delayedCall(gameObject, delay, Activate);
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        Deactivate();
    }

    void Deactivate()
    {
        foreach (var a in animators)
        {
            if (a != null)
            {
                a.enabled = false;
            }
        }
    }

    void Activate()
    {
        foreach (var a in animators)
        {
            if (a != null)
            {
                a.enabled = true;
                a.gameObject.SetActive(false);
                a.gameObject.SetActive(true);
            }
        }
    }
}
