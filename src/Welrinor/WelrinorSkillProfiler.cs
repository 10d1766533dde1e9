using WelrinorFire;

namespace Welrinor
{
    /// <summary>
    /// Extra balls from the player's skill profile, around the balls an average win of the level
    /// takes, as far as the remote skill strategy allows: Add gives weak players more balls, Subtract
    /// takes some from strong ones.
    /// </summary>
    public class WelrinorSkillProfiler : WelrinorSingleton<WelrinorSkillProfiler>
    {
        public int GetExtraSkillBalls(int level)
        {
            LevelConfigData config;
            if (!GlobalData.LevelConfigDataMap.TryGetValue(level, out config) || config == null)
                return 0;

            WelrinorDifficultyProfiling profiling = WelrinorDifficultyProfiling.Instance;
            if (profiling.SkillSet == null)
                profiling.Initialize();

            int balls = profiling.GetProfilingBalls(config.AvgWinBalls);
            WelrinorFireConfig.SkillStrategy strategy = WelrinorFireConfig.SKILL_STRATEGY;
            if (balls > 0 && (strategy & WelrinorFireConfig.SkillStrategy.Add) == 0)
                return 0;
            if (balls < 0 && (strategy & WelrinorFireConfig.SkillStrategy.Subtract) == 0)
                return 0;
            return balls;
        }
    }
}
