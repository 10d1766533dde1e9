/*
 * Shows this object only while its own tab is selected, animating through an attached TweenMe when
 * there is one and toggling the object directly otherwise.
 */
using UnityEngine;

public class TabVisibilityItem : MonoBehaviour
{
    public ThemeUI.TabType me;

    public void TabValueChanged(ThemeUI.TabType selectedType)
    {
        var tweenMe = GetComponent<TweenMe>();
        if (tweenMe != null)
        {
            if (IsItMe(selectedType))
            {
                tweenMe.Show();
            }
            else
            {
                tweenMe.Close(() =>
                {
                    // The close callback can fire after destruction; Unity's null check skips
                    // deactivation then.
                    if (this != null)
                    {
                        gameObject.SetActive(false);
                    }
                });
            }
        }
        else
        {
            gameObject.SetActive(IsItMe(selectedType));
        }
    }

    bool IsItMe(ThemeUI.TabType selectedType)
    {
        return selectedType == me;
    }
}
