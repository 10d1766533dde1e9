/*
 * Button that, after its own click handling, forwards the click to dupButton, either at once or
 * after delayTime seconds.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DuplicateButton : WelrinorButtonInteractable
{
    public WelrinorButtonInteractable dupButton;
    public bool addDelay;
    [SerializeField]
    private bool timeIndependent;
    [SerializeField]
    private float delayTime = 0.5f;
    protected override void OnClick()
    {
        
        base.OnClick();
        if (addDelay)
        {
            // With timeIndependent set, the delayed call runs on estimated real time, ignoring the
            // time scale.
            LeanTween.delayedCall(gameObject, delayTime, () =>
            {
                Fire();
            }).setUseEstimatedTime(timeIndependent);
        }
        else
        {
            Fire();
        }
    }

    void Fire()
    {
        // Interactability is checked when the forward fires.
        if (dupButton != null && dupButton.IsInteractable)
        {
            dupButton.FireClick();
        }
    }
}
