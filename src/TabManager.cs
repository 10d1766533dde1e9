/*
 * Drives a browse panel that steps through a fixed, ordered list of themes for the selected tab
 * and shows each one with its name, lock state and preview. Next and Prev move a shared index, and
 * Show wraps it into the current tab's array and dispatches to the Set overload for that theme
 * type. Each Set fills the name and lock text from UnlockManager and hands the theme to the
 * CharactersUI singleton for display. SelectClicked applies the current character or dragon theme
 * through BubbleThemeManager and re-runs Show so the markers refresh.
 */
using UnityEngine;
using TMPro;
using Welrinor;

[System.Obsolete("Is it being used?")]
public class TabManager : MonoBehaviour
{
    /// <summary>
    /// Sprites shown in place of a character that is still locked; GetSprite picks one per
    /// CharacterTheme.
    /// </summary>
    [System.Serializable]
    public class CharacterLockedIcons
    {
        public Sprite bear;
        public Sprite cat;
        public Sprite fox;
        public Sprite rabbit;
        public Sprite squirrel;
        public Sprite raccoon;
    }

    public enum TabType
    {
        NONE,
        CHARACTER,
        BABY_BIRD,
        DRAGON,
        ANIMALS,
    }

    public TextMeshProUGUI tabText;
    public UnityEngine.UI.Image lockedImg;
    public WelrinorText nameText;
    public WelrinorText lockDesc;
    public GameObject lockObj;
    public GameObject selectObj;
    public GameObject selectedObj;
    public CharacterLockedIcons characterLockedIcon;

    /// <summary>
    /// Chooses which order array Show, Next, Prev and SelectClicked work on; with NONE, Show only
    /// clears the markers and displays nothing new.
    /// </summary>
    public TabType selectedTab;

    /// <summary>
    /// Position in the current tab's order array; one index serves every tab, and Show wraps it
    /// into range for whichever tab is active.
    /// </summary>
    int index;

    TabButton[] tabButtons;

    /// <summary>
    /// Browsing order per tab; these arrays, not enum order, decide what Next and Prev visit.
    /// </summary>
    CharacterTheme[] characterOrder = new CharacterTheme[] { 
        CharacterTheme.Random,
        CharacterTheme.PlrCharacter_1, 
        CharacterTheme.PlrCharacter_5, 
        CharacterTheme.PlrCharacter_3,
        CharacterTheme.PlrCharacter_4, 
        CharacterTheme.PlrCharacter_2, 
        CharacterTheme.PlrCharacter_6
    };
    RescueBirdTheme[] babyBirdOrder = new RescueBirdTheme[] { RescueBirdTheme.FlyAway_Bird_Pink, RescueBirdTheme.Attacking_Bird_First, RescueBirdTheme.FlyAway_Bird_Blue, RescueBirdTheme.FlyAway_Bird_Green, RescueBirdTheme.FlyAway_Bird_Yellow, RescueBirdTheme.Attacking_Bird_Second, RescueBirdTheme.FlyAway_Bird_Purple, RescueBirdTheme.FlyAway_Bird_Red };
    EnemyTheme[] dragonOrder = new EnemyTheme[] { EnemyTheme.Random, 
        EnemyTheme.Minion_First, 
        EnemyTheme.Minion_Second, 
        EnemyTheme.Minion_Third, 
        EnemyTheme.MiniBoss, 
        EnemyTheme.Boss };
    Animals[] animalsOrder = new Animals[] { Animals.AniObsolete3, Animals.Bg_Creature_2, Animals.AniObsolete4, Animals.Bg_Creature_1, Animals.AniObsolete1, Animals.AniObsolete2, Animals.Bg_Creature_3, Animals.Bg_Creature_4, };

    /// <summary>
    /// Only CHARACTER has a localized name; every other tab logs an error and returns an empty
    /// string.
    /// </summary>
    public static string GetName(TabType tabType)
    {
        switch (tabType)
        {
            case TabType.CHARACTER:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_CHARACTER);
        }

        Debug.LogError("Invalid tab: " + tabType);
        return string.Empty;
    }

    /// <summary>
    /// Steps one entry; Show handles wrapping past either end.
    /// </summary>
    public void Next()
    {
        index += 1;
        Show();
    }

    public void Prev()
    {
        index -= 1;
        Show();
    }
    /// <summary>
    /// All three marker objects are cleared first, so only the branch of the chosen Set turns one
    /// back on.
    /// </summary>
    void Show()
    {
        lockObj.SetActive(false);
        selectedObj.SetActive(false);
        selectObj.SetActive(false);

        if (selectedTab == TabType.CHARACTER)
        {
            // Adding the length before the modulo keeps a step below zero positive: with 7
            // characters, index -1 gives (-1+7)%7 = 6 and index 7 gives 14%7 = 0.
            index = ((index + characterOrder.Length) % characterOrder.Length);
            Set(characterOrder[index]);
        }
        else if (selectedTab == TabType.BABY_BIRD)
        {
            index = ((index + babyBirdOrder.Length) % babyBirdOrder.Length);
            Set(babyBirdOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            index = ((index + dragonOrder.Length) % dragonOrder.Length);
            Set(dragonOrder[index]);
        }
        else if (selectedTab == TabType.ANIMALS)
        {
            index = ((index + animalsOrder.Length) % animalsOrder.Length);
            Set(animalsOrder[index]);
        }
    }

    /// <summary>
    /// Unlocked characters get the select marker and a live preview; locked ones close every
    /// preview and show a silhouette sprite with the unlock requirement instead.
    /// </summary>
    void Set(CharacterTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myTheme))
        {
            lockedImg.gameObject.SetActive(false);
            selectObj.SetActive(true);
            WelrinorSingletonSafe<CharactersUI>.Instance.Show(myTheme, false);
        }
        else
        {
            WelrinorSingletonSafe<CharactersUI>.Instance.CloseAll();
            lockObj.SetActive(true);
            lockedImg.sprite = GetSprite(myTheme);
            lockedImg.gameObject.SetActive(true);
            // The bare label is set first so it remains when the unlock map is missing or has no
            // entry for this theme; otherwise the map value is appended after a space.
            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (WelrinorSingleton<UnlockManager>.HasInstance &&
                WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap != null &&
                WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap[myTheme]);
            }
        }
    }

    /// <summary>
    /// Maps each playable character to its locked icon; anything else, such as Random, logs an
    /// error and falls back to the fox icon.
    /// </summary>
    Sprite GetSprite(CharacterTheme me)
    {
        switch (me)
        {
            case CharacterTheme.PlrCharacter_4:
                return characterLockedIcon.bear;

            case CharacterTheme.PlrCharacter_1:
                return characterLockedIcon.fox;

            case CharacterTheme.PlrCharacter_5:
                return characterLockedIcon.cat;

            case CharacterTheme.PlrCharacter_3:
                return characterLockedIcon.rabbit;

            case CharacterTheme.PlrCharacter_6:
                return characterLockedIcon.raccoon;

            case CharacterTheme.PlrCharacter_2:
                return characterLockedIcon.squirrel;

            default:
                WelrinorLog.Error("TabManager: Unlock Character: " + me);
                return characterLockedIcon.fox;
        }
    }

    /// <summary>
    /// Baby birds only get the lock marker and text; no select marker is shown for them, and the
    /// preview opens whether locked or not.
    /// </summary>
    void Set(RescueBirdTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myTheme) == false)
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (WelrinorSingleton<UnlockManager>.HasInstance &&
                WelrinorSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap != null &&
                WelrinorSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + WelrinorSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap[myTheme]);
            }
        }

        WelrinorSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }


    /// <summary>
    /// Dragons have three states: locked shows the requirement, the theme equal to
    /// BubbleThemeManager's dragTheme shows the selected marker, and any other unlocked theme shows
    /// the select marker.
    /// </summary>
    void Set(EnemyTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myTheme) == false)
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (WelrinorSingleton<UnlockManager>.HasInstance &&
                WelrinorSingleton<UnlockManager>.Instance.dragonThemeUnlockMap != null &&
                WelrinorSingleton<UnlockManager>.Instance.dragonThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + WelrinorSingleton<UnlockManager>.Instance.dragonThemeUnlockMap[myTheme]);
            }
        }
        else if (myTheme == WelrinorSingleton<BubbleThemeManager>.Instance.dragTheme)
        {
            selectedObj.SetActive(true);
        }
        else
            selectObj.SetActive(true);

        WelrinorSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }

    void Set(Animals myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myTheme) == false)
        {
            lockObj.SetActive(true);
            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (WelrinorSingleton<UnlockManager>.HasInstance &&
                WelrinorSingleton<UnlockManager>.Instance.animalUnlockMap != null &&
                WelrinorSingleton<UnlockManager>.Instance.animalUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + WelrinorSingleton<UnlockManager>.Instance.animalUnlockMap[myTheme]);
            }
        }

        WelrinorSingletonSafe<CharactersUI>.Instance.Show(myTheme);
    }

    /// <summary>
    /// Only character and dragon themes can be applied; index is in range because Show wrapped it
    /// on the last step, or it is still 0.
    /// </summary>
    public void SelectClicked()
    {
        if (selectedTab == TabType.CHARACTER)
        {
            WelrinorSingleton<BubbleThemeManager>.Instance.SetTheme(characterOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            WelrinorSingleton<BubbleThemeManager>.Instance.SetTheme(dragonOrder[index]);
        }
        else
        {
            WelrinorLog.Error("Unknown tab: " + selectedTab + " pressing select button");
        }

        // Re-running Show redraws the current entry so a dragon just applied switches from the
        // select marker to the selected one.
        Show();
    }

    /// <summary>
    /// Hides every preview opened by the Set methods.
    /// </summary>
    public void Close()
    {
        WelrinorSingletonSafe<CharactersUI>.Instance.CloseAll();
    }
}
