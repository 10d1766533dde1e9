/*
 * Keeps the chosen character and dragon both in fields and in PlayerPrefs: Awake reads them back,
 * defaulting to Random (0), and each SetTheme overload writes the field and its pref together.
 */
using UnityEngine;
using Welrinor;

/// <summary>
/// The player's chosen character and dragon, kept in the prefs.
/// </summary>
public class BubbleThemeManager : WelrinorSingleton<BubbleThemeManager>
{
    const string CHARACTER_KEY = "CharacterTheme";
    const string DRAGON_KEY = "DragonTheme";

    public CharacterTheme charTheme;
    public EnemyTheme dragTheme;

    protected override void Awake()
    {
        base.Awake();
        charTheme = (CharacterTheme)PlayerPrefs.GetInt(CHARACTER_KEY, (int)CharacterTheme.Random);
        dragTheme = (EnemyTheme)PlayerPrefs.GetInt(DRAGON_KEY, (int)EnemyTheme.Random);
    }

    /// <summary>
    /// Overloaded by enum type, so the argument's type picks which theme and key change.
    /// </summary>
    public void SetTheme(CharacterTheme theme)
    {
        charTheme = theme;
        PlayerPrefs.SetInt(CHARACTER_KEY, (int)theme);
    }

    public void SetTheme(EnemyTheme theme)
    {
        dragTheme = theme;
        PlayerPrefs.SetInt(DRAGON_KEY, (int)theme);
    }
}
