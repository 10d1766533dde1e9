using UnityEngine;
using Welrinor;

/// <summary>
/// A short message shown over the game, then hidden.
/// </summary>
public class WelrinorToast : WelrinorSingletonSafe<WelrinorToast>
{
    private const float SHOW_TIME = 2f;

    public WelrinorText text;

    public void ShowWelrinor(string message)
    {
        text.Set(message);
        gameObject.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", SHOW_TIME);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
