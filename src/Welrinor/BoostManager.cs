using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    /// <summary>
    /// The player's boosts, kept in ObscuredPrefs, and the pre-level boosts chosen for the next run.
    /// </summary>
    public class BoostManager : WelrinorSingleton<BoostManager>
    {
        private const string KEY = "BoostManager.";

        public static event Action BoostChanged = delegate { };

        /// <summary>The pre-level boosts chosen for the next run.</summary>
        public List<BoostType> activatedBoosts = new List<BoostType>();

        public int GetCount(BoostType boost)
        {
            return ObscuredPrefs.GetInt(KEY + boost, 0);
        }

        public void Add(BoostType boost, int count)
        {
            ObscuredPrefs.SetInt(KEY + boost, GetCount(boost) + count);
            BoostChanged();
        }

        public bool HaveNeverlandBoosts()
        {
            return Array.Exists((BoostType[])Enum.GetValues(typeof(BoostType)), boost => boost.IsNeverlandBoost() && GetCount(boost) > 0);
        }

        public bool IsAnyPreLevelBoostActivated()
        {
            return activatedBoosts.Count > 0;
        }

        /// <summary>
        /// Drops the chosen boosts the player has none of, or that do not belong to the mode.
        /// </summary>
        public void CheckForValidBoost(bool isNeverland)
        {
            int removed = activatedBoosts.RemoveAll(boost =>
                GetCount(boost) <= 0 || boost.IsNeverlandBoost() != isNeverland);
            if (removed > 0)
            {
                BoostChanged();
            }
        }
    }
}
