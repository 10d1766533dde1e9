/*
 * Defines difficulty styles that turn a level's average winning ball count into a ball-count
 * range, plus a static lookup holding one style per category. The lookup builds its list the first
 * time GetStyle is called. It returns the first style whose category matches, and otherwise logs
 * an error and returns null.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;
using System.Collections.Generic;

namespace Welrinor
{
    public class DifficultyStyle
    {
        public DifficultyCategory category;
        // how many balls above and below the average it should use
        public int minBalls;
        public int maxBalls;

        /// <summary>
        /// a multiplier applied to minBalls and maxBalls depending on avgWinBalls in each level
        /// maxBalls = maxBalls * (1 + multiplier * avgWinBalls)
        /// </summary>
        public float multiplier;

        public DifficultyStyle(DifficultyCategory category, int minBalls, int maxBalls, float multiplier)
        {
            this.category = category;
            this.minBalls = minBalls;
            this.maxBalls = maxBalls;
            this.multiplier = multiplier;
        }


        public Interval GetRange(int avgWinBalls)
        {
            // Example: Medium (0, 4, 0.015) with avgWinBalls 20 gives total 1 + 0.3 = 1.3 and an
            // interval of 0 to 5.2.
            float total = 1 + multiplier * avgWinBalls;

            return new Interval(minBalls * total, maxBalls * total);
        }
    }

    /// <summary>
    /// All difficulty styles.
    /// </summary>
    public class WelrinorLevelsDifficultyConfig
    {
        private static List<DifficultyStyle> difficultyConfig;

        static void Initialize()
        {
            // The null check means the list is built only once; later calls reuse the same
            // instances.
            if (difficultyConfig == null)
            {
                difficultyConfig = new List<DifficultyStyle>();
                difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.VeryEasy, 8, 16, 0.01f));
                difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Easy, 5, 9, 0.013f));
                difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Medium, 0, 4, 0.015f));
                difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Hard, -4, 0, 0.013f));
                difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.VeryHard, -10, -4, 0.01f));
            }
        }

        public static DifficultyStyle GetStyle(DifficultyCategory category)
        {
            Initialize();
            foreach (var config in difficultyConfig)
            {
                if (config.category == category)
                {
                    return config;
                }

            }
            // Reached only for a category with no entry in the list, so callers must handle a null
            // result.
            Debug.LogError("Cannot find category: [" + category + "]");
            return null;
        }

    }

    

}
