/*
 * Reports whether the object lies within a vertical band around the main camera's view, raising
 * VisibilityChanged on the first check and on each later change. Start defers the first Check by
 * one frame through DelayFrame.
 */
using UnityEngine;
using Welrinor;

public class MyCamVisibility : MonoBehaviour
{
    public bool isVisbile =false;

    /// <summary>
    /// Starts as an empty delegate so invoking it with no subscribers is fine.
    /// </summary>
    public System.Action VisibilityChanged = delegate() { };

    bool first = true;
    void Start()
    {
        first = true;
        WelrinorSingleton<WelrinorTween>.Instance.DelayFrame(() =>
        {
            Check();
        });
    }

    public void Check()
    {   
        float distToEdge = Camera.main.WorldToViewportPoint(transform.position).y;
        // Viewport y is 0 at the bottom and 1 at the top, so y = 1.8 counts as visible and y = 2.1
        // does not.
        if(-1.5f< distToEdge && distToEdge<2f)
        {
            ShowMe(true);
        }
        else
        {
            ShowMe(false);
        }
    }

    void ShowMe(bool show)
    {
        // first forces one notification even when the state equals the default false.
        if (first || isVisbile != show)
        {
            first = false;
            isVisbile = show;
            VisibilityChanged();
        }
    }
}
