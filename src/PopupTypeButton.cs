/*
 * On click, after the base behaviour, asks the PopupCanvas singleton to show this button's popup
 * type anchored at pivot, if the canvas exists.
 */
using Welrinor;

public class PopupTypeButton : WelrinorButtonInteractable
{
    public PopupCanvas.PopupType myType;
    public WelrinorPivot pivot;
    protected override void OnClick()
    {
        base.OnClick();
        if(WelrinorSingletonSafe<PopupCanvas>.HasInstance)
        {
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(myType, pivot: pivot);
        }
    }
}
