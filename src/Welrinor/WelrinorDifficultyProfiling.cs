/*
 * Tracks a player's recent per-level skill scores and uses them to pick a ball count for the next
 * level. Each finished level is scored by how far the balls used deviated from the average, then
 * appended to a bounded queue that is saved to ObscuredPrefs. A weighted average of that queue
 * selects a difficulty style, whose bounds, scaled by the average, give a random ball count.
 * Initialize must run before the other methods, since it loads the queue and builds both tables.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    public class WelrinorDifficultyProfiling : WelrinorSingleton<WelrinorDifficultyProfiling>
    {
        public Queue<int> SkillSet;
        private const string ObscuredPrefsKey = "WelrinorDifficultyProfiling.SkillPatternA";
        /// <summary>
        /// Cap on stored scores; once it is reached, each new score pushes out the oldest.
        /// </summary>
        public int ConsideredLevels = 100;
        private List<DifficultyStyle> DifficultyConfig;

        /// <summary>
        /// a = actual balls
        /// e = expected balls
        /// 
        /// (a-e)/(e) * 100
        /// </summary>
        private Dictionary<int, float> SkillToBallPercentage = new Dictionary<int, float>();

        public enum PlaySkill
        {
            VERY_WEAK = -2,
            WEAK = -1,
            NORMAL = 0,
            STRONG = 1,
            VERY_STRONG = 2
        }

        internal void Initialize()
        {
            // Restores the queue written by SavePlayerSkillSet, or starts with an empty one.
            SkillSet = WelrinorJsonConvert.DeserializeObscuredPrefs(ObscuredPrefsKey, new Queue<int>());
            DifficultyConfig = new List<DifficultyStyle> {
                    new DifficultyStyle (PlaySkill.VERY_WEAK, 8, 16, 0.01f),
                    new DifficultyStyle (PlaySkill.WEAK, 5, 9, 0.013f),
                    new DifficultyStyle (PlaySkill.NORMAL, 0, 4, 0.015f),
                    new DifficultyStyle (PlaySkill.STRONG, -4, 0, 0.013f),
                    new DifficultyStyle (PlaySkill.VERY_STRONG, -10, -4, 0.01f)
                };
            // Maps each skill score to the highest deviation percentage it still covers; lower
            // scores mean more balls were used than expected.
            SkillToBallPercentage = new Dictionary<int, float>
            {
                { -2, 10.0f },
                { -1, 5.0f },
                { 0, 0.0f },
                { 1, -5.0f },
                { 2, -10.0f }
            };
        }

        void SavePlayerSkillSet()
        {
            ObscuredPrefs.SetString(ObscuredPrefsKey, WelrinorJsonConvert.Serialize(SkillSet));
        }

        private Interval GetProfilingBallsInterval(int avgBalls)
        {
            PlaySkill cumulativeSkill = CalculateCumulativeSkill();
            // Clamping in CalculateCumulativeSkill means every result has an entry here; a
            // missing one would give a zeroed struct and a 0..0 interval.
            DifficultyStyle p = DifficultyConfig.Find(x => x.PlaySkill == cumulativeSkill);
            // Example: with avgBalls 20 and NORMAL (0, 4, 0.015), the interval runs from
            // 20*0*0.015 = 0 to 20*4*0.015 = 1.2.
            return new Interval(avgBalls * p.MinBalls * p.Multiplier, avgBalls * p.MaxBalls * p.Multiplier);
        }

        public int GetProfilingBalls(int avgBalls)
        {
            return GetProfilingBallsInterval(avgBalls).PickRandom();
        }

        public void AddCurrentLevelSkill(int avgBalls, int ballsUsed)
        {
            // Only one entry is dropped per call, so if ConsideredLevels is lowered, the queue
            // shrinks by one entry per level instead of all at once.
            if (SkillSet.Count >= ConsideredLevels)
                SkillSet.Dequeue();
            SkillSet.Enqueue(GetCurrentSkill(avgBalls, ballsUsed));
            // The whole queue is written again after every level.
            SavePlayerSkillSet();
        }

        /// <summary>
        /// a = actual balls
        /// e = expected balls
        /// 
        /// (a-e)/(e) * 100
        /// </summary>
        private int GetCurrentSkill(int avgBalls, int ballsUsed)
        {
            // Example: avgBalls 20 with ballsUsed 19 gives -5%, which passes the 10, 5, 0 and -5
            // thresholds, so the result is 1 (STRONG); ballsUsed 23 gives 15%, which passes none,
            // so it stays -2.
            float percentageRatio = ((float)ballsUsed - avgBalls) / avgBalls * 100f;
            // The tightest band that holds the ratio: the strongest skill whose threshold is not
            // below it; more than 10% over is VERY_WEAK.
            int retSkill = (int)PlaySkill.VERY_WEAK;
            foreach (var skillToBallsPercentageRatio in SkillToBallPercentage)
            {
                if (percentageRatio <= skillToBallsPercentageRatio.Value && retSkill < skillToBallsPercentageRatio.Key)
                    retSkill = skillToBallsPercentageRatio.Key;
            }
            return retSkill;
        }

        private PlaySkill CalculateCumulativeSkill()
        {
            if (SkillSet == null || SkillSet.Count == 0)
                return PlaySkill.NORMAL;

            float val = 0;
            // Weights rise 1, 2, 3 from the oldest entry, so recent levels count more. Example:
            // queue -2, 0, 2 gives (-2 + 0 + 6) / 6 = 0.67, which rounds to 1 (STRONG).
            int weight = 1;
            int skills = 0;
            foreach (var s in SkillSet)
            {
                val += s * weight;
                skills += weight;
                weight++;
            }
            int res = Mathf.RoundToInt(val / skills);
            // The clamp keeps the result within the enum's range even if the restored queue holds
            // values outside -2..2.
            return (PlaySkill)Mathf.Clamp(res, -2, 2);
        }

        /// <summary>
        /// This nested struct shadows Welrinor.DifficultyStyle inside this class; here the bounds
        /// scale by avgBalls * Multiplier.
        /// </summary>
        struct DifficultyStyle
        {
            public PlaySkill PlaySkill;
            /// <summary>
            /// Raw bounds, multiplied by avgBalls and Multiplier in GetProfilingBallsInterval.
            /// </summary>
            public int MinBalls;
            public int MaxBalls;
            public float Multiplier;
            internal DifficultyStyle(PlaySkill playSkill, int minBalls, int maxBalls, float multiplier)
            {
                PlaySkill = playSkill;
                MinBalls = minBalls;
                MaxBalls = maxBalls;
                Multiplier = multiplier;
            }
        }
    }
}
