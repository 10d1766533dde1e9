namespace Welrinor
{
    /// <summary>
    /// The bonus mode's scores: the best run so far.
    /// </summary>
    public class NScoreManager : WelrinorSingleton<NScoreManager>
    {
        public const int NEVERLAND_LEVEL = 1000001;

        public int HighScore { get; private set; }

        public void Initialize()
        {
            HighScore = LevelPlayerPrefs.GetScore(NEVERLAND_LEVEL);
        }
    }
}
