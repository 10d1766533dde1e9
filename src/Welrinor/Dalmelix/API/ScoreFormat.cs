using System.Collections.Generic;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// A tourney score: the stars won on each level, by level.
    /// </summary>
    public class ScoreFormat
    {
        public Dictionary<string, int> Stars = new Dictionary<string, int>();

        public ScoreFormat AddScore(string level, int stars)
        {
            Stars[level] = stars;
            return this;
        }
    }
}
