using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// Holds the character, bird, dragon and animal models of the theme screens as children, and shows
/// one at a time.
/// </summary>
public class CharactersUI : WelrinorSingletonSafe<CharactersUI>
{
    public void Show(CharacterTheme theme, bool isThemeUI)
    {
        foreach (var item in Show<CharacterThemeDisplayItem>(i => i.me == theme))
            item.Show(isThemeUI);
    }

    public void Show(RescueBirdTheme theme)
    {
        Show<BabyBirdThemeDisplayItem>(i => i.me == theme);
    }

    public void Show(EnemyTheme theme)
    {
        Show<DragonThemeDisplayItem>(i => i.me == theme);
    }

    /// <summary>
    /// An animal's model is the child named after it.
    /// </summary>
    public void Show(Animals animal)
    {
        CloseAll();
        var child = transform.Find(animal.ToString());
        if (child != null)
            child.gameObject.SetActive(true);
    }

    public void CloseAll()
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
    }

    T[] Show<T>(Func<T, bool> isIt) where T : Component
    {
        CloseAll();
        var items = Array.FindAll(GetComponentsInChildren<T>(true), i => isIt(i));
        foreach (var item in items)
            item.gameObject.SetActive(true);
        return items;
    }
}
