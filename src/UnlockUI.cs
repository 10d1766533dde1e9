using Welrinor;
using UnityEngine;

/// <summary>
/// The "unlocked!" popup: it names the new character, bird, dragon or animal and shows its model,
/// the one among its children that stands for it.
/// </summary>
public class UnlockUI : WelrinorSingletonSafe<UnlockUI>
{
    public PlaneTweener myTweener;
    public WelrinorText nameText;

    public void UnlockCharacterTheme(CharacterTheme theme, WelrinorPivot pivot, bool queued)
    {
        Open(theme.GetName(), pivot);
        foreach (var item in GetComponentsInChildren<CharacterThemeDisplayItem>(true))
        {
            item.gameObject.SetActive(item.me == theme);
            if (item.me == theme)
                item.Show(false);
        }
    }

    public void UnlockBabyBirdTheme(RescueBirdTheme theme, WelrinorPivot pivot, bool queued)
    {
        Open(theme.GetName(), pivot);
        foreach (var item in GetComponentsInChildren<BabyBirdThemeDisplayItem>(true))
            item.gameObject.SetActive(item.me == theme);
    }

    public void UnlockDragonTheme(EnemyTheme theme, WelrinorPivot pivot, bool queued)
    {
        Open(theme.GetName(), pivot);
        foreach (var item in GetComponentsInChildren<DragonThemeDisplayItem>(true))
            item.gameObject.SetActive(item.me == theme);
    }

    public void UnlockAnimal(Animals animal, WelrinorPivot pivot, bool queued)
    {
        Open(animal.GetName(), pivot);
    }

    void Open(string themeName, WelrinorPivot pivot)
    {
        // The last popup's model is hidden; the caller shows the new one.
        foreach (var item in GetComponentsInChildren<CharacterThemeDisplayItem>(true))
            item.gameObject.SetActive(false);
        foreach (var item in GetComponentsInChildren<BabyBirdThemeDisplayItem>(true))
            item.gameObject.SetActive(false);
        foreach (var item in GetComponentsInChildren<DragonThemeDisplayItem>(true))
            item.gameObject.SetActive(false);
        nameText.Set(themeName);
        if (!pivot.IsNone())
            ((RectTransform)myTweener.transform).pivot = pivot.ToVector2();
        myTweener.Show();
    }
}
