using UnityEngine;

/// <summary>
/// A popup that stays active while hidden: Show and Hide only change its CanvasGroup, so its
/// scripts keep running.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class EverActivePopup : MonoBehaviour
{
    public void Show()
    {
        SetVisible(true);
    }

    public void Hide()
    {
        SetVisible(false);
    }

    private void SetVisible(bool visible)
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.alpha = visible ? 1f : 0f;
        group.interactable = visible;
        group.blocksRaycasts = visible;
    }
}
