using System.Collections.Generic;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The word lists of the Resources file PlayerNamingOptions, for random player names.
    /// </summary>
    public class PlayerNamingOptions
    {
        public List<string> Adjectives;
        public List<string> Nouns;
    }
}
