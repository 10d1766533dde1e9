/*
 * Holds the client's local picture of tournaments: player identity, ranks and stars, saved signup
 * and score, current and last-season leaderboards, reward tables, and when each board was last
 * refreshed. LocalTourneyData is the root, and the other types are the plain records it nests. For
 * example, ActiveTourneyInfo carries dates and a TournamentData, whose Reward lists prize patterns
 * per board. Update methods on the root assign one member and return the same object, so calls can
 * be chained.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// The constructor creates only LastSeason. Every other reference member, including the
    /// leaderboard lists and StarsBeforeLeagueID, stays null until assigned, and the DateTime
    /// members start at DateTime.MinValue.
    /// </summary>
    public class LocalTourneyData
    {
        public LocalTourneyData()
        {
            LastSeason = new LastSeason();
        }

        public bool IsTourneyUnlocked { get; set; }

        //player data
        public string PlayerId { get; set; }

        public string PlayerName { get; set; }

        public int PlayerProfileId { get; set; }

        public bool IsProfileIdUpdated { get; set; }

        public string PlayerCountry { get; set; }

        /// <summary>
        /// Set either through this setter or through UpdateLeagueId.
        /// </summary>
        public string OnGoingTourneyLeagueId { get; set; }

        public bool IsPreviousRewardCollected { get; set; }

        //Tourney Records/SCoring
        public int BestLeagueRank { get; set; }

        public int CurrenLeagueRank { get; set; }

        public int TotalStar { get; set; }

        public int BestGlobalRank { get; set; }

        public int CurrentGlobalRank { get; set; }

        public int BestPremiumRank { get; set; }

        public int CurrentPremiumRank { get; set; }

        public int BestCountryRank { get; set; }

        public int CurrentCountryRank { get; set; }

        //Previous player reward - 
        public PlayerReward PreviousTourneyPlayerReward { get; set; }

        /// <summary>
        /// Non-null after construction, so its Update methods can be called at once unless a caller
        /// assigns null.
        /// </summary>
        public LastSeason LastSeason { get; set; }

        public Dictionary<string, int> StarsBeforeLeagueID { get; set; }

        //Active tournies
        public ActiveTourneyInfo OnGoingTourney { get; set; }

        public ActiveTourneyInfo UpComingTourney { get; set; }

        public ActiveTourneyInfo PreviousTourney { get; set; }

        public List<ActiveTourneyInfo> ActiveTournies { get; set; }

        public List<LeaderboardTuple> GlobalLeaderboard { get; set; }

        public List<LeaderboardTuple> LeagueLeaderboard { get; set; }

        public List<LeaderboardTuple> CountryLeaderboard { get; set; }
        
        public List<LeaderboardTuple> PremiumLeaderboard { get; set; }

        public LeaderboardTuple SavedScore { get; set; }

        public SavedSignup SavedSignUp { get; set; }

        //last updated
        public System.DateTime LastLeagueUpdateTime { get; set; }

        public System.DateTime LastGlobalLBUpdateTime { get; set; }

        public System.DateTime LastPremiumLBUpdateTime { get; set; }

        public System.DateTime LastCountryLBUpdateTime { get; set; }

        /// <summary>
        /// The list reference itself is stored, not copied, so later changes to the caller's list
        /// show up here. Returning this allows chains such as
        /// data.UpdateLeagueLeaderboard(l).UpdateSavedScore(s).
        /// </summary>
        public LocalTourneyData UpdateActiveTourneyInfo(List<ActiveTourneyInfo> tourneyInfo)
        {
            this.ActiveTournies = tourneyInfo;
            return this;
        }

        /// <summary>
        /// Writes GlobalLeaderboard; no other method here sets that list.
        /// </summary>
        public LocalTourneyData UpdateTourneyLeaderboard(List<LeaderboardTuple> leaderboard)
        {
            this.GlobalLeaderboard = leaderboard;
            return this;
        }

        public LocalTourneyData UpdateLeagueLeaderboard(List<LeaderboardTuple> leaderboard)
        {
            this.LeagueLeaderboard = leaderboard;
            return this;
        }

        public LocalTourneyData UpdateCountryLeaderboard(List<LeaderboardTuple> leaderboard)
        {
            this.CountryLeaderboard = leaderboard;
            return this;
        }

        public LocalTourneyData UpdatePremiumLeaderbard(List<LeaderboardTuple> leaderboard)
        {
            this.PremiumLeaderboard = leaderboard;
            return this;
        }

        public LocalTourneyData UpdateSavedScore(LeaderboardTuple savedScore)
        {
            this.SavedScore = savedScore;
            return this;
        }

        public LocalTourneyData UpdateSavedSignUp(SavedSignup savedSignUp)
        {
            this.SavedSignUp = savedSignUp;
            return this;
        }

        public LocalTourneyData UpdateLeagueId(string leagueId)
        {
            this.OnGoingTourneyLeagueId = leagueId;
            return this;
        }
    }

    public class ActiveTourneyInfo
    {
        public string TourneyId { set; get; }
        
        public System.DateTime EndDate { set; get; }
        
        public System.DateTime SingupStartDate { set; get; }
        
        public System.DateTime StartDate { set; get; }

        public System.DateTime SignupEndDate { set; get; }

        public TournamentData TournamentData { set; get; }
    }

    //Used for savefile
    public class SavedSignup
    {
        public string TourneyId { set; get; }

        public string PlayerId { set; get; }

        public string LeagueId { set; get; }

        public int Skill { set; get; }

        public CustomSkill CustomSkill { set; get; }
    }

    public class LeaderboardTuple
    {
        public string LeagueId { set; get; }

        public string TourneyId { set; get; }

        public string Country { set; get; }

        public int Score { set; get; }

        public ScoreFormat CustomScore { set; get; }

        public PlayerData PlayerData { set; get; }

        public string PlayerId { set; get; }


    }

    public class TournamentData
    {
        public Reward Reward { set; get; }
    }

    /// <summary>
    /// Reward list of players for a tournament
    /// </summary>

    public class Reward
    {
        public Reward() { }

        /// <summary>
        /// Holds lists for the League, Global and Premium boards only, while PlayerReward also has
        /// a Country slot.
        /// </summary>
        public List<PrizePattern> League;

        public List<PrizePattern> Global;

        public List<PrizePattern> Premium;

    }

    //result from player comparison with reward
    public class PlayerReward
    {
        /// <summary>
        /// One pattern per board; any slot can stay null, as TestTourney leaves Country.
        /// </summary>
        public PrizePattern League;

        public PrizePattern Global;

        public PrizePattern Premium;

        public PrizePattern Country;
    }

    /// <summary>
    /// The last season's league, premium, global and country boards.
    /// </summary>
    public class LastSeason
    {
        public List<LeaderboardTuple> LeagueLeaderboard;

        public List<LeaderboardTuple> PremiumLeaderboard;

        public List<LeaderboardTuple> GloblaLeaderboard;

        public List<LeaderboardTuple> CountryLeaderboard;

        public TournamentData TournamentData;

        public LastSeason() { }

        /// <summary>
        /// Arguments come in league, global, premium order. CountryLeaderboard is not among them
        /// and stays null until UpdateCountryLeaderboard or a direct assignment sets it.
        /// </summary>
        public LastSeason(List<LeaderboardTuple> league, List<LeaderboardTuple> global, List<LeaderboardTuple> premium, TournamentData tournamentData)
        {
            this.LeagueLeaderboard = league;
            this.PremiumLeaderboard = premium;
            this.GloblaLeaderboard = global;
            this.TournamentData = tournamentData;
        }

        /// <summary>
        /// Unlike the root's Update methods, these return void and cannot be chained.
        /// </summary>
        public void UpdateLeagueLeaderboard(List<LeaderboardTuple> leagueLeaderboard)
        {
            this.LeagueLeaderboard = leagueLeaderboard;
        }
        public void UpdatePremiumLeaderboard(List<LeaderboardTuple> premiumLeaderboard)
        {
            this.PremiumLeaderboard = premiumLeaderboard;
        }
        public void UpdateGlobalLeaderboard(List<LeaderboardTuple> globalLeaderboard)
        {
            GloblaLeaderboard = globalLeaderboard;
        }
        public void UpdateCountryLeaderboard(List<LeaderboardTuple> countryLeaderboard)
        {
            CountryLeaderboard = countryLeaderboard;
        }
    }

    public class PrizePattern
    {
        public int PowerUp { set; get; }

        public int Coin { set; get; }

        /// <summary>
        /// TestTourney fills RankRange with a single element equal to Rank.
        /// </summary>
        public int Rank;

        public List<int> RankRange;
    }
}
