using UnityEngine;
using Welrinor;
public class MenuButtonsUI : WelrinorSingletonSafe<MenuButtonsUI>
{
    //Tween Animation
    public TweenMe menu;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // The menu starts hidden in every scene that includes this object.
        base.Awake();
        //Hide game object when scene awake.
        Hide();
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        // Unity's overloaded null check makes this false for a destroyed instance. Show runs only
        // when the menu is not already active.
        if (this != null && !menu.isActiveAndEnabled)
        {
            menu.Show();
        }
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        if (this != null && menu != null && menu.gameObject != null)
        {
            menu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Close this instance.
    /// </summary>
    public void Close()
    {
        if (this != null)
        {
            menu.Close(() =>
            {
                // Deactivates the menu only after the close tween has finished.
                Hide();
            });
        }
    }
}
