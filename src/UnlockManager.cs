using System.Collections.Generic;
using UnityEngine;
using Welrinor;

/// <summary>
/// What the player has unlocked: each theme, animal and boost opens at its level of the maps
/// below, once the highest unlocked level reaches it. A theme without an entry stays locked.
/// </summary>
public class UnlockManager : WelrinorSingleton<UnlockManager>
{
    const int LEVELS_PER_REGION = 20;

    /// <summary>The level from which a lost level may be continued by a video.</summary>
    public const int CONTINUE_REWARDED_VIDEO = 10;
    /// <summary>The level after which a free boost by video is offered before a run.</summary>
    public const int PRE_BOOSTER_REWARDED_VIDEO = 10;

    public Dictionary<CharacterTheme, int> characterThemeUnlockMap = new Dictionary<CharacterTheme, int>
    {
        { CharacterTheme.Random, 1 }, { CharacterTheme.PlrCharacter_1, 1 }, { CharacterTheme.PlrCharacter_2, 10 },
        { CharacterTheme.PlrCharacter_3, 25 }, { CharacterTheme.PlrCharacter_4, 50 }, { CharacterTheme.PlrCharacter_5, 75 },
        { CharacterTheme.PlrCharacter_6, 100 }, { CharacterTheme.PlrCharacter_7, 150 },
    };

    public Dictionary<RescueBirdTheme, int> babyBirdThemeUnlockMap = new Dictionary<RescueBirdTheme, int>
    {
        { RescueBirdTheme.FlyAway_Bird_Pink, 1 }, { RescueBirdTheme.FlyAway_Bird_Blue, 5 }, { RescueBirdTheme.FlyAway_Bird_Green, 15 },
        { RescueBirdTheme.Attacking_Bird_First, 20 }, { RescueBirdTheme.FlyAway_Bird_Yellow, 30 }, { RescueBirdTheme.Attacking_Bird_Second, 40 },
        { RescueBirdTheme.FlyAway_Bird_Purple, 45 }, { RescueBirdTheme.FlyAway_Bird_Red, 60 },
    };

    public Dictionary<EnemyTheme, int> dragonThemeUnlockMap = new Dictionary<EnemyTheme, int>
    {
        { EnemyTheme.Random, 1 }, { EnemyTheme.Minion_First, 1 }, { EnemyTheme.Minion_Second, 20 },
        { EnemyTheme.Minion_Third, 40 }, { EnemyTheme.MiniBoss, 60 }, { EnemyTheme.Boss, 80 },
    };

    public Dictionary<Animals, int> animalUnlockMap = new Dictionary<Animals, int>
    {
        { Animals.Bg_Creature_1, 10 }, { Animals.Bg_Creature_2, 30 }, { Animals.Bg_Creature_3, 50 }, { Animals.Bg_Creature_4, 70 },
    };

    public Dictionary<BoostType, int> boostUnlockMap = new Dictionary<BoostType, int>
    {
        { BoostType.Bomb, 6 }, { BoostType.Magic, 8 }, { BoostType.PeekUp, 10 }, { BoostType.Fireball, 12 },
        { BoostType.Snake, 14 }, { BoostType.Splash, 16 }, { BoostType.Arrow, 18 }, { BoostType.ThreeBubbles, 20 },
        { BoostType.DoubleScore, 22 }, { BoostType.PlusBalls, 24 },
    };

    /// <summary>
    /// The special bubbles, each brought in at its level.
    /// </summary>
    public NewBall[] newBalls =
    {
        new NewBall(3, BubbleType.BLACK_STONE), new NewBall(7, BubbleType.THUNDERBALL), new NewBall(9, BubbleType.FROST_BUBBLE),
        new NewBall(11, BubbleType.STAR_BUBBLE), new NewBall(13, BubbleType.SKELETON_BUBBLE), new NewBall(15, BubbleType.STONE_BUBBLE),
        new NewBall(17, BubbleType.MUSHROOM), new NewBall(19, BubbleType.SMILEY_BUBBLE),
    };

    /// <summary>
    /// The highest level the player may play, as the level progress keeps it.
    /// </summary>
    public int MaxLevelUnlocked
    {
        get { return LevelPlayerPrefs.GetMaxUnlockedLevel(); }
    }

    public bool IsUnlocked(CharacterTheme theme) { return IsUnlocked(characterThemeUnlockMap, theme); }

    public bool IsUnlocked(RescueBirdTheme theme) { return IsUnlocked(babyBirdThemeUnlockMap, theme); }

    public bool IsUnlocked(EnemyTheme theme) { return IsUnlocked(dragonThemeUnlockMap, theme); }

    public bool IsUnlocked(Animals animal) { return IsUnlocked(animalUnlockMap, animal); }

    public bool IsUnlocked(BoostType boost) { return IsUnlocked(boostUnlockMap, boost); }

    bool IsUnlocked<T>(Dictionary<T, int> map, T key)
    {
        int level;
        return map.TryGetValue(key, out level) && MaxLevelUnlocked >= level;
    }

    /// <summary>
    /// The boost that opens at this level, or Invalid. With unlockOneTimeOnly, a level already
    /// passed unlocks nothing again.
    /// </summary>
    public BoostType ToUnlockBoost(int level, bool unlockOneTimeOnly)
    {
        return ToUnlock(boostUnlockMap, level, unlockOneTimeOnly, BoostType.Invalid);
    }

    /// <summary>
    /// The animal that opens at this level, or None, as ToUnlockBoost.
    /// </summary>
    public Animals ToUnlockAnimal(int level, bool unlockOneTimeOnly)
    {
        return ToUnlock(animalUnlockMap, level, unlockOneTimeOnly, Animals.None);
    }

    /// <summary>
    /// The level's region, counted from 0 for levels 1 to 20; below 0 for a level below 1.
    /// </summary>
    public int GetMyRegion(int level)
    {
        return Mathf.FloorToInt((level - 1) / (float)LEVELS_PER_REGION);
    }

    T ToUnlock<T>(Dictionary<T, int> map, int level, bool unlockOneTimeOnly, T none)
    {
        if (unlockOneTimeOnly && level < MaxLevelUnlocked)
            return none;
        foreach (var pair in map)
            if (pair.Value == level)
                return pair.Key;
        return none;
    }
}
