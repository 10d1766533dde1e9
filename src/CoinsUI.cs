using UnityEngine;

/// <summary>
/// One flying reward coin: shows the amount it carries.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CoinsUI : MonoBehaviour
{
    public WelrinorText amountText;

    public void Set(int amount)
    {
        if (amountText != null)
        {
            amountText.Set("+" + amount);
        }
    }
}
