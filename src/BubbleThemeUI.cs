/*
 * Show activates this object and tweens it in. Close tweens out, then deactivates the tweener's
 * object.
 */
using UnityEngine;

public class BubbleThemeUI : MonoBehaviour
{
    public PlaneTweener myTweener;
    public void Show()
    {
        gameObject.SetActive(true);
        myTweener.Show();
    }

    public void Close()
    {
        myTweener.Close(()=>{
            myTweener.gameObject.SetActive(false);
        });
    }
}
