using UnityEngine;
using Welrinor;

/// <summary>
/// The scene's shared sprites: star slots, level button sets and animal icons.
/// </summary>
public class SpriteLoader : WelrinorSingletonSafe<SpriteLoader>
{
    /// <summary>
    /// A level button's look for zero to three stars.
    /// </summary>
    [System.Serializable]
    public class LevelButtonThemeSet
    {
        public Sprite zeroStar;
        public Sprite oneStar;
        public Sprite twoStar;
        public Sprite threeStar;
    }

    public Sprite emptyStar;
    public Sprite fillStar;
    public Sprite TourneyStar;

    /// <summary>
    /// The button set of the level's region, wrapping past the last set.
    /// </summary>
    public LevelButtonThemeSet GetLevel(int level)
    {
        var sets = WelrinorSingletonSafe<ViewManager>.Instance.mapButtonThemeSet;
        int region = Mathf.Max(0, WelrinorSingleton<UnlockManager>.Instance.GetMyRegion(level));
        return sets[region % sets.Length];
    }

    public Sprite GetAnimalIcon(Animals animal)
    {
        return WelrinorSingleton<ResourceLoader>.Instance.GetSprite("AnimalIcons/" + animal, true);
    }
}
