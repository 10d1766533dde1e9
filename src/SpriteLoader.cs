using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// The shared sprites and effects of the screens: stars, level-button skins, icons of bubbles,
/// dragons and animals (indexed by enum value, minus one for the 1-based dragons and animals).
/// </summary>
public class SpriteLoader : WelrinorSingletonSafe<SpriteLoader>
{
    /// <summary>
    /// A map level-button skin: its look for 0 to 3 stars.
    /// </summary>
    [Serializable]
    public class LevelButtonThemeSet
    {
        public Sprite zeroStar;
        public Sprite oneStar;
        public Sprite twoStar;
        public Sprite threeStar;
    }

    [Serializable]
    public class Others
    {
        public Sprite comingSoon;
    }

    [Serializable]
    public class Effects
    {
        public GameObject DragonDeathEffect;
    }

    const int LEVELS_PER_WORLD = 20;

    public Sprite emptyStar;
    public Sprite fillStar;
    public Sprite TourneyStar;
    public Sprite iconStarPopUp;
    public Others others = new Others();
    public Effects effects = new Effects();
    public Sprite[] bubbleSprites;
    public Sprite[] dragonIcons;
    public Sprite[] animalIcons;

    /// <summary>
    /// The level-button skin of the level's world; the map's skins repeat after the last one.
    /// </summary>
    public LevelButtonThemeSet GetLevel(int level)
    {
        var sets = WelrinorSingletonSafe<ViewManager>.Instance.mapButtonThemeSet;
        return sets[Mathf.Max(0, level - 1) / LEVELS_PER_WORLD % sets.Length];
    }

    public Sprite GetBubbleSprite(BubbleType bubbleType)
    {
        return Get(bubbleSprites, (int)bubbleType);
    }

    public Sprite GetDragonIcon(EnemyTheme dragon)
    {
        return Get(dragonIcons, (int)dragon - 1);
    }

    public Sprite GetAnimalIcon(Animals animal)
    {
        return Get(animalIcons, (int)animal - 1);
    }

    static Sprite Get(Sprite[] sprites, int index)
    {
        return index >= 0 && index < sprites.Length ? sprites[index] : null;
    }
}
