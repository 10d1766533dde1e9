/*
 * On click, after the base handling, passes its boost type and transform to the boost dialog, but
 * only when that boost is unlocked and a dialog instance exists.
 */
using Welrinor;

public class TutorialBoostButton : WelrinorButtonInteractable
{
    [UnityEngine.SerializeField]
    private BoostType myBoost;

    protected override void OnClick()
    {
        base.OnClick();
        if (UnlockManager.Instance.IsUnlocked(myBoost) && WelrinorSingletonSafe<BoostDialogUI>.HasInstance)
            WelrinorSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(myBoost, transform);
    }
}
