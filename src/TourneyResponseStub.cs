/*
 * Answers a TourneyRequest locally with fixed sample data. Request first writes a fixed player
 * identity into DalmelixTourneyManager's LocalTourneyData. It then fills only those response parts
 * whose request operation is non-null, raises StubResponse with the result, and finally stores a
 * sample previous-tourney reward. Each of the four leaderboard parts gets its own list from
 * GenerateLeaderboard, so changing one list does not touch the others.
 */
using Welrinor;
using Welrinor.Dalmelix.API;

using System;
using System.Collections.Generic;
using Welrinor.Dalmelix;
using UnityEngine;

public class TourneyResponseStub:WelrinorSingleton<TourneyResponseStub>
{
    /// <summary>
    /// Initialized with an empty delegate so raising it with no subscribers does not throw a null
    /// reference.
    /// </summary>
    public static event Action<TourneyResponse> StubResponse = delegate { };

    internal void Request(TourneyRequest tourneyRequest)
    {
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = "TestUser01";
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId = 7;
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId = "$$";
        DalmelixTourneyManager.Instance.LocalTourneyData.PlayerCountry = "in";
        
        TourneyResponse response = new TourneyResponse();
        // Each Op field acts only as a presence flag: its contents are never read here, and a null
        // op leaves the matching response field at its default.
        if (tourneyRequest.OpGetLeagueLb != null)
        {
            response.lbLeague = GenerateLeaderboard();
        }

        if (tourneyRequest.OpGetCountryLb != null)
        {
            response.lbCountry = GenerateLeaderboard();
        }
        if (tourneyRequest.OpGetTourneyLb != null)
        {
            response.lbTourney = GenerateLeaderboard();
        }
        if (tourneyRequest.OpGetPremiumLb != null)
        {
            response.lbPremium = GenerateLeaderboard();
        }
        if(tourneyRequest.OpGetTourneyInfo != null)
        {
            response.activeTourneyInfo = new List<ActiveTourneyInfo>();
            ActiveTourneyInfo current = new ActiveTourneyInfo();
            // Worked example with now = t: the current tourney spans t−24h to t+1min, so it is
            // already running and ends almost at once; the next starts at t+2min and ends at the
            // current start plus 7 days, which is t+6 days.
            current.StartDate = UnbiasedTime.Instance.UtcNow().AddHours(-24);
            current.EndDate =  UnbiasedTime.Instance.UtcNow().AddMinutes(1);
            current.TourneyId = "T1";
            response.activeTourneyInfo.Add(current);

            ActiveTourneyInfo next = new ActiveTourneyInfo();
            next.StartDate = current.EndDate.AddMinutes(1);
            next.EndDate = current.StartDate.AddDays(7);
            next.TourneyId = "T2";
            response.activeTourneyInfo.Add(next);
        }

        if (tourneyRequest.OpGetTourneySignup != null)
        {
            response.mySignup = new SavedSignup();
            // The league id is whatever int WelrinorRandom.pickRandom returns for the arguments 1
            // and 2, turned into a string, so repeated requests may give different leagues.
            response.mySignup.LeagueId = WelrinorRandom.pickRandom<int>(1, 2).ToString();
            response.mySignup.PlayerId = "$$";
            response.mySignup.TourneyId = "T1";
        }
        // Subscribers run before PopulateSampleReward, so during the event
        // PreviousTourneyPlayerReward still holds whatever it held before this call.
        StubResponse(response);

        PopulateSampleReward();
    }

    /// <summary>
    /// League gets rank 1 with RankRange [1], Global rank 3 with [3], and Premium rank 13 with
    /// [13], each with 30 coins and 5 power-ups; Country stays unset, which the reward popup shows
    /// as 100+ for the country rank.
    /// </summary>
    void PopulateSampleReward()
    {
        PlayerReward pr = new PlayerReward();
        pr.League = new PrizePattern();
        pr.League.RankRange = new List<int>();
        pr.League.RankRange.Add(1);
        pr.League.Rank = 1;
        pr.League.Coin = 30;
        pr.League.PowerUp = 5;

        pr.Global = new PrizePattern();
        pr.Global.RankRange = new List<int>();
        pr.Global.RankRange.Add(3);
        pr.Global.Rank = 3;
        pr.Global.Coin = 30;
        pr.Global.PowerUp = 5;

        pr.Premium = new PrizePattern();
        pr.Premium.RankRange = new List<int>();
        pr.Premium.RankRange.Add(13);
        pr.Premium.Coin = 30;
        pr.Premium.Rank = 13;
        pr.Premium.PowerUp = 5;

        DalmelixTourneyManager.Instance.LocalTourneyData.PreviousTourneyPlayerReward = pr;
    }

    private List<LeaderboardTuple> GenerateLeaderboard()
    {
        // Returns 16 entries: the local player's row first with score 44, then players with ids 15
        // down to 1 and scores 150 down to 10, in that order, so the list is not sorted by score.
        List<LeaderboardTuple> leaderBoards = new List<LeaderboardTuple>();
        
        {
            LeaderboardTuple personalTuple = new LeaderboardTuple();
            personalTuple.Country = "in";
            personalTuple.PlayerId = "$$";
            personalTuple.PlayerData = new PlayerData(4, "TestUser01");
            personalTuple.Score = 44;
            personalTuple.TourneyId = "T1";
            leaderBoards.Add(personalTuple);
        }
        for (int i = 15; i > 0; i--)
        {
            
            LeaderboardTuple tuple = new LeaderboardTuple();
            tuple.Country = "in";
            tuple.PlayerId = i.ToString();
            // Each generated row gets a name from RandomNameUtil, so names can differ between
            // leaderboards and calls while ids and scores stay the same.
            tuple.PlayerData = new PlayerData(1, RandomNameUtil.GetRandomName());
            tuple.Score = i * 10;
            tuple.TourneyId = "T1";
            leaderBoards.Add(tuple);
        }
        return leaderBoards;
    }
}
