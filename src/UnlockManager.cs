using System.Collections.Generic;
using UnityEngine;
using Welrinor;

/// <summary>
/// What the player's progress has unlocked: levels, animals and boosts, each at its level.
/// </summary>
public class UnlockManager : WelrinorSingleton<UnlockManager>
{
    /// <summary>
    /// A map world, and so a region of the game's looks, holds this many levels.
    /// </summary>
    public const int LEVELS_PER_REGION = 20;

    public Dictionary<Animals, int> animalUnlockMap = new Dictionary<Animals, int>
    {
        { Animals.Bg_Creature_1, 10 }, { Animals.Bg_Creature_2, 25 }, { Animals.Bg_Creature_3, 45 }, { Animals.Bg_Creature_4, 70 }
    };

    public Dictionary<BoostType, int> boostUnlockMap = new Dictionary<BoostType, int>
    {
        { BoostType.Arrow, 5 }, { BoostType.ThreeBubbles, 8 }, { BoostType.DoubleScore, 12 }, { BoostType.PlusBalls, 15 }, { BoostType.Magic, 18 },
        { BoostType.Bomb, 22 }, { BoostType.PeekUp, 26 }, { BoostType.Splash, 30 }, { BoostType.Fireball, 35 }, { BoostType.Snake, 40 }
    };

    public int MaxLevelUnlocked
    {
        get { return LevelPlayerPrefs.GetMaxUnlockedLevel(); }
    }

    public bool IsUnlocked(Animals animal)
    {
        int level;
        return animalUnlockMap.TryGetValue(animal, out level) && level <= MaxLevelUnlocked;
    }

    /// <summary>
    /// The animal that the level unlocks, or None. With unlockOneTimeOnly, only while the level is
    /// the newest one unlocked.
    /// </summary>
    public Animals ToUnlockAnimal(int level, bool unlockOneTimeOnly)
    {
        return ToUnlock(animalUnlockMap, level, unlockOneTimeOnly, Animals.None);
    }

    public BoostType ToUnlockBoost(int level, bool unlockOneTimeOnly)
    {
        return ToUnlock(boostUnlockMap, level, unlockOneTimeOnly, BoostType.Invalid);
    }

    /// <summary>
    /// The level's region, counted from 0 for levels 1 to 20; below 0 for a level below 1.
    /// </summary>
    public int GetMyRegion(int level)
    {
        return Mathf.FloorToInt((level - 1) / (float)LEVELS_PER_REGION);
    }

    private T ToUnlock<T>(Dictionary<T, int> map, int level, bool unlockOneTimeOnly, T none)
    {
        if (unlockOneTimeOnly && level != MaxLevelUnlocked)
        {
            return none;
        }
        foreach (var pair in map)
        {
            if (pair.Value == level)
            {
                return pair.Key;
            }
        }
        return none;
    }
}
