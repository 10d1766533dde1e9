using UnityEngine;
using Welrinor;

/// <summary>
/// The canvas that holds the shop popups: Show opens the popup of a type.
/// </summary>
public class PopupCanvas : WelrinorSingletonSafe<PopupCanvas>
{
    public enum PopupType { DIAMOND_SHOP }

    /// <summary>One popup per PopupType, in enum order.</summary>
    public PlaneTweener[] popups;
    /// <summary>The friends' leaderboard.</summary>
    public PlaneTweener dalmelixLeaderboardPlane;
    public PlaneTweener settingUI;

    public void Show(PopupType type, string source = null, WelrinorPivot pivot = WelrinorPivot.None)
    {
        Debug.Log("Popup " + type + " from " + source);
        PlaneTweener popup = popups[(int)type];
        if (pivot.IsNone() == false)
        {
            popup.GetComponent<RectTransform>().pivot = pivot.ToVector2();
        }
        popup.Show();
    }

    /// <summary>
    /// Shows the friends' leaderboard beside another popup.
    /// </summary>
    public void ShowFBPopup(string source)
    {
        Debug.Log("Leaderboard from " + source);
        dalmelixLeaderboardPlane.Show();
    }
}
