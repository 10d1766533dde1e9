namespace Welrinor
{
    /// <summary>
    /// The bonus mode's scores; the best run is kept by LevelPlayerPrefs under the bonus level.
    /// </summary>
    public class NScoreManager : WelrinorSingleton<NScoreManager>
    {
        public void Initialize()
        {
        }
    }
}
