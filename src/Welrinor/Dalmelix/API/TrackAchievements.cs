/*
 * Unlocks game-service achievements from the player's best ranks each time this component starts.
 * Five checks each read one best rank, either from the tourney manager's local data (premium,
 * global, league) or from ObscuredPrefs (time, key count), and log it. While the login manager
 * reports a connection, each achievement in a check whose reported progress is not 100 is unlocked
 * if the rank equals its tier of 1, 2 or 3. Because each tier matches one exact rank, a check
 * unlocks at most one achievement per run, and ranks of 0 or above 3 unlock nothing.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Welrinor.Dalmelix.API
{
    public class TrackAchievements : MonoBehaviour
    {
        /// <summary>
        /// ObscuredPrefs keys holding the stored best time rank and best key-count rank, read by
        /// the time and key checks; a missing key reads as 0.
        /// </summary>
        public  const string HIGH_TIME_PP_RANK = "NScoreManger.NeverlandHighTimeRank";
        public  const string HIGH_KEY_COUNT_PP_RANK = "NScoreManger.NeverlandKeyCountRank";

        /// <summary>
        /// Each check runs once per start. They do not depend on each other, so their order only
        /// sets the order of log lines and unlock requests.
        /// </summary>
        private void Start(){

            CheckForVIPAchievement();
            CheckForGlobalAchievement();
            CheckForLeagueAchievement();
            CheckForKeyAchievement();
            CheckForTimeAchievement();
        }
        /// <summary>
        /// Unlocks RicherThanTheRichest only when the best premium rank is exactly 1; any other
        /// rank, including 0, leaves it untouched.
        /// </summary>
        private void CheckForVIPAchievement()
        {
            // The tourney data is read before the connection test, so it must be available even
            // when offline.
            long rank  = DalmelixTourneyManager.Instance.LocalTourneyData.BestPremiumRank;
            Debug.Log("check for key achievements rank is" + rank);

                    // While not connected, nothing is queried or unlocked, and this component does
                    // not retry later.
                    if(LoginManager.Instance.IsConnected)
                    {
                        // A reported progress of exactly 100 skips the request; for example,
                        // progress 40 with rank 1 sends the unlock.
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("RicherThanTheRichest") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 1)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("RicherThanTheRichest");
                            
                        }
                        }

                        
                    }
        }
        /// <summary>
        /// Maps the best league rank 1, 2 and 3 to RoadtoGlory, SilverLine and BronzeCrown, each
        /// tested on its own, so rank 2 unlocks SilverLine alone and not the higher tier.
        /// </summary>
        private void CheckForLeagueAchievement()
        {
            long rank  = DalmelixTourneyManager.Instance.LocalTourneyData.BestLeagueRank;
            Debug.Log("check for key achievements rank is" + rank);

                    if(LoginManager.Instance.IsConnected)
                    {
                        
                        // Progress is queried for every tier even when the rank cannot match it;
                        // rank 5, for example, makes three queries and no unlocks.
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("RoadtoGlory") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 1)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("RoadtoGlory");
                            
                        }
                        }
                        // The test is exact equality, not rank <= 2, so a rank of 1 does not also
                        // unlock SilverLine.
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("SilverLine") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 2)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("SilverLine");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("BronzeCrown") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 3)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("BronzeCrown");
                            
                        }
                        }

                        
                    }

                    
        }
        
        /// <summary>
        /// Same tier mapping as the league check, applied to the best global rank: 1 GlobalChamp, 2
        /// ShiningKnight, 3 CrownJewel.
        /// </summary>
        private void CheckForGlobalAchievement()
        {
            long rank  = DalmelixTourneyManager.Instance.LocalTourneyData.BestGlobalRank;
            Debug.Log("check for key achievements rank is" + rank);

                    if(LoginManager.Instance.IsConnected)
                    {
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("GlobalChamp") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 1)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("GlobalChamp");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("ShiningKnight") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 2)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("ShiningKnight");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("CrownJewel") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(rank == 3)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("CrownJewel");
                            
                        }
                        }

                        
                    }

                    
        }
        
        /// <summary>
        /// Uses the stored best time rank instead of tourney data; a device without the key gets 0
        /// and unlocks none of TimeTraveller, TimeTracker or JustInTime.
        /// </summary>
        private void CheckForTimeAchievement()
        {
            long pp_rank  = ObscuredPrefs.GetLong(HIGH_TIME_PP_RANK, 0);
            Debug.Log("check for time achievements rank is" + pp_rank);

                    if(LoginManager.Instance.IsConnected)
                    {
                        Debug.Log("connected");
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("TimeTraveller") != 100)
                        {
                            Debug.Log("not unlocked");
                            // Exact match only: a later rank of 1 unlocks TimeTraveller but has no
                            // effect on TimeTracker or JustInTime.
                            if(pp_rank == 1)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("TimeTraveller");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("TimeTracker") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(pp_rank == 2)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("TimeTracker");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("JustInTime") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(pp_rank == 3)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("JustInTime");
                            
                        }
                        }

                        
                    }
        }
        
        /// <summary>
        /// Same stored-rank pattern as the time check, read from the key-count key: 1 unlocks
        /// KeyMaster, 2 KeyCollector, 3 KeySignature.
        /// </summary>
        private void CheckForKeyAchievement()
        {
            long pp_rank  = ObscuredPrefs.GetLong(HIGH_KEY_COUNT_PP_RANK, 0);
            Debug.Log("check for key achievements rank is" + pp_rank);

                    if(LoginManager.Instance.IsConnected)
                    {
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("KeyMaster") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(pp_rank == 1)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("KeyMaster");
                            
                        }
                        }
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("KeyCollector") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(pp_rank == 2)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("KeyCollector");
                            
                        }
                        }
                        // The lowest tier is checked last; like the others, it is skipped once its
                        // reported progress reaches 100.
                        if(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("KeySignature") != 100)
                        {
                            Debug.Log("not unlocked");
                            if(pp_rank == 3)
                        {
                            Debug.Log(" unlocked");
                            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("KeySignature");
                            
                        }
                        }

                        
                    }
        }
    }
}
