using UnityEngine;
using Welrinor;

/// <summary>
/// The dialog that tells about a boost: its name and what it does.
/// </summary>
public class BoostDialogUI : WelrinorSingletonSafe<BoostDialogUI>
{
    public PlaneTweener myTweener;
    public WelrinorText title;
    public WelrinorText description;

    public void BoostButtonPressed(BoostType boost, Transform button)
    {
        title.Set(boost.GetName());
        description.Set(boost.GetDescription());
        myTweener.Show();
    }
}
