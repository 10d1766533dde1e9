/*
 * Keeps the client's tournament state and talks to the tourney backend, or to a local stub when
 * TestFromStub is set. Initialize builds a fresh LocalTourneyData and asks for active tourney
 * info. It also reloads the last session's data from a file as PreviousLocalTourneyData, carries
 * its lasting fields over and, if that session's ongoing tourney has ended, asks for its final
 * leaderboards so a reward can be worked out. Replies pass through HandleResponse and
 * PopulateResponse into UpdateLocalCopy. There each leaderboard is filed by its first row's
 * TourneyId, either under the ongoing tourney or under LastSeason, and static events tell UI
 * listeners. Scores go out through SendScore, which registers the player and buffers stars while
 * no league id is known. Save writes LocalTourneyData back to the same file, so the next
 * Initialize reads it as the previous session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelrinorFire;
using Welrinor.Dalmelix.API;
using Welrinor.Dalmelix.API.Clients;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Reached through WelrinorSingleton; overrides Save and RefreshPause from that base so
    /// persistence and refresh run on its lifecycle hooks.
    /// </summary>
    public class DalmelixTourneyManager : WelrinorSingleton<DalmelixTourneyManager>
    {
        /// <summary>
        /// IsTourneyEnable gates real network calls, and TestFromStub routes requests to
        /// TourneyResponseStub instead. IsRefreshing blocks overlapping RefreshTourney calls;
        /// UpdateLocalCopy clears it after a reply is merged, and HandleResponse clears it after a
        /// failed call.
        /// </summary>
        public bool IsTourneyEnable,IsTourneyUIEnable,TestFromStub,IsRefreshing;
        /// <summary>
        /// Read only by CancelTourneyNotification, which cancels only while this holds a value.
        /// </summary>
        int? notificationId;

        bool _IsTourneyUnlocked;
        /// <summary>
        /// The setter mirrors the flag into LocalTourneyData so it is written by Save and restored
        /// on the next Initialize. While LocalTourneyData is null, only the backing field changes.
        /// </summary>
        public bool IsTourneyUnlocked
        {
            get
            {
                return _IsTourneyUnlocked;
            }
            set
            {
                _IsTourneyUnlocked = value;
                if(LocalTourneyData!=null)
                {
                    LocalTourneyData.IsTourneyUnlocked=_IsTourneyUnlocked;
                }
            }
        }
        /// <summary>
        /// LocalTourneyData is replaced on every Initialize. PreviousLocalTourneyData is whatever
        /// GetFromLocal read back, and is null when the file is missing or cannot be parsed.
        /// </summary>
        public LocalTourneyData LocalTourneyData,PreviousLocalTourneyData;
        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public static event Action<TourneyResponse> OnTourneyResponse = delegate {};
        public static event Action<List<LeaderboardTuple>> CountryTourneyLeaderboardRefresh = delegate {};
        public static event Action<List<LeaderboardTuple>> LeagueLeaderboardRefresh = delegate {};
        public static event Action<List<LeaderboardTuple>> GlobalTourneyLeaderboardRefresh = delegate {};
        public static event Action<List<LeaderboardTuple>> PremiumLeaderboardRefresh = delegate {};
        /// <summary>
        /// Raised only from CheckForReward, and only when a league prize was matched.
        /// </summary>
        public static event Action RewardAvailable = delegate {};

        /// <summary>
        /// Unsubscribing before subscribing keeps each handler registered once, even if OnEnable
        /// runs again. Stub replies go straight to UpdateLocalCopy, so for stub traffic
        /// OnTourneyResponse is never raised.
        /// </summary>
        void OnEnable()
        {
            Dalmelix.OnConnected-=CheckForActiveTourney;
            Dalmelix.OnConnected+=CheckForActiveTourney;
            TourneyResponseStub.StubResponse-=UpdateLocalCopy;
            TourneyResponseStub.StubResponse+=UpdateLocalCopy;
        }

        void OnDisable()
        {
            Dalmelix.OnConnected-=CheckForActiveTourney;
            TourneyResponseStub.StubResponse-=UpdateLocalCopy;
        }

        /// <summary>
        /// RefreshTourney also calls this, so it can run many times; each run discards the current
        /// LocalTourneyData for a new instance.
        /// </summary>
        public void Initialize()
        {
            try
            {
                LocalTourneyData = new LocalTourneyData();
                IsTourneyEnable= WelrinorFireConfig.ENABLE_TOURNEY;
                // The UI flag needs both config switches, so turning off ENABLE_TOURNEY also hides
                // the UI.
                IsTourneyUIEnable = WelrinorFireConfig.ENABLE_TOURNEY_UI && IsTourneyEnable;
                if(IsTourneyEnable)
                {
                    // This info request goes out before the saved data is read back. Its reply
                    // reaches UpdateLocalCopy through activeTourneyInfo and then
                    // CheckForActiveTourney.
                    SendRequest(new TourneyRequest("WelrinorTest").AddTourneyInfo(new TourneyInfo(true)));
                }

                // On a first run there is no file, so GetFromLocal returns null and the three
                // steps below are skipped; the session starts from the defaults of a new
                // LocalTourneyData.
                PreviousLocalTourneyData = GetFromLocal();
                if (PreviousLocalTourneyData != null)
                {
                    // At this point LocalTourneyData is still the fresh instance, so
                    // IsRewardAvailable inside this call sees its reward fields and not the ones
                    // copied on the next line.
                    CheckToSendRewardRequest();
                    SetLocalTourneyDataFromPreviousData();
                    // The setter writes the flag into LocalTourneyData a second time; the value
                    // matches what SetLocalTourneyDataFromPreviousData just copied.
                    IsTourneyUnlocked=PreviousLocalTourneyData.IsTourneyUnlocked;
                }

            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Copies only the fields meant to last across sessions. Everything else, such as the
        /// leaderboards, ActiveTournies and OnGoingTourney, keeps the new instance's values until
        /// fresh replies fill them in.
        /// </summary>
        void SetLocalTourneyDataFromPreviousData()
        {
            LocalTourneyData.IsTourneyUnlocked = PreviousLocalTourneyData.IsTourneyUnlocked;
            LocalTourneyData.IsPreviousRewardCollected = PreviousLocalTourneyData.IsPreviousRewardCollected;
            LocalTourneyData.PreviousTourneyPlayerReward = PreviousLocalTourneyData.PreviousTourneyPlayerReward;
            LocalTourneyData.StarsBeforeLeagueID=PreviousLocalTourneyData.StarsBeforeLeagueID;
            LocalTourneyData.LastSeason = PreviousLocalTourneyData.LastSeason;
            LocalTourneyData.PlayerName = PreviousLocalTourneyData.PlayerName;
            LocalTourneyData.PlayerProfileId = PreviousLocalTourneyData.PlayerProfileId;
            LocalTourneyData.IsProfileIdUpdated= PreviousLocalTourneyData.IsProfileIdUpdated;
        }
        
        /// <summary>
        /// Acts only when no reward is pending, a previous session exists, and that session's
        /// OnGoingTourney has an EndDate earlier than the unbiased clock's now. For example, if the
        /// saved tourney ended an hour ago, it becomes PreviousTourney. One request then asks for
        /// its league board (using the saved league id), its premium board and its global board.
        /// UpdateLocalCopy files the reply under LastSeason and, through the global board, reaches
        /// CheckForReward.
        /// </summary>
        void CheckToSendRewardRequest()
        {
            try
            {
                if(IsRewardAvailable() == false && PreviousLocalTourneyData != null  && PreviousLocalTourneyData.OnGoingTourney != null && PreviousLocalTourneyData.OnGoingTourney.EndDate < UnbiasedTime.Instance.UtcNow())
                {
                    LocalTourneyData.PreviousTourney=PreviousLocalTourneyData.OnGoingTourney;
                    TourneyRequest request= new TourneyRequest("WelrinorTest");
                    request.AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.PreviousTourney.TourneyId,PreviousLocalTourneyData.OnGoingTourneyLeagueId))
                            .AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.PreviousTourney.TourneyId))
                            .AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.PreviousTourney.TourneyId));
                    SendRequest(request);
                }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }
 
        /// <summary>
        /// Builds a new PlayerReward for the previous tourney from a leaderboard reply, replacing
        /// any earlier one. For each board present, the player's 1-based rank selects the first
        /// prize pattern whose RankRange contains it. For example, if the player is the fifth row
        /// of lbLeague, rank 5 picks the league pattern covering 5.
        /// </summary>
        void CheckForReward(TourneyResponse response)
        {
            int rank;
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.PreviousTourney!=null)
                {
                    // Starts empty, so a board missing from this reply leaves its prize slot null.
                    // IsRewardAvailable then counts only the slots filled here.
                    LocalTourneyData.PreviousTourneyPlayerReward=new PlayerReward();
                    if (response.lbLeague != null)
                    {
                        rank = GetPlayerRank(response.lbLeague);
                        if (rank > 0)
                        {
                            // Find returns the first matching pattern, or null when no range holds
                            // the rank. In that case IsPreviousRewardCollected is still reset, but
                            // no Rank is stored.
                            LocalTourneyData.PreviousTourneyPlayerReward.League = LocalTourneyData.PreviousTourney.TournamentData.Reward.League.Find((pattern) => { return pattern.RankRange.Contains(rank); });
                            LocalTourneyData.IsPreviousRewardCollected = false;
                            if (LocalTourneyData.PreviousTourneyPlayerReward.League != null)
                            {
                                LocalTourneyData.PreviousTourneyPlayerReward.League.Rank = rank;
                            }
                        }
                    }
                    if (response.lbTourney != null)
                    {
                        rank = GetPlayerRank(response.lbTourney);
                        if (rank > 0)
                        {
                            LocalTourneyData.PreviousTourneyPlayerReward.Global = LocalTourneyData.PreviousTourney.TournamentData.Reward.Global.Find((pattern) => { return pattern.RankRange.Contains(rank); });
                            LocalTourneyData.IsPreviousRewardCollected = false;
                            if (LocalTourneyData.PreviousTourneyPlayerReward.Global != null)
                            {
                                LocalTourneyData.PreviousTourneyPlayerReward.Global.Rank = rank;
                            }
                        }
                    }
                    if (response.lbPremium != null)
                    {
                        rank = GetPlayerRank(response.lbPremium);
                        if (rank > 0)
                        {
                            LocalTourneyData.PreviousTourneyPlayerReward.Premium = LocalTourneyData.PreviousTourney.TournamentData.Reward.Premium.Find((pattern) => { return pattern.RankRange.Contains(rank); });
                            LocalTourneyData.IsPreviousRewardCollected = false;
                            if (LocalTourneyData.PreviousTourneyPlayerReward.Premium != null)
                            {
                                LocalTourneyData.PreviousTourneyPlayerReward.Premium.Rank = rank;
                            }
                        }
                    }
                    // Country placement carries no prize table; an empty PrizePattern only records
                    // the rank.
                    if (response.lbCountry != null)
                    {
                        rank = GetPlayerRank(response.lbCountry);
                        if (rank > 0)
                        {
                            LocalTourneyData.PreviousTourneyPlayerReward.Country = new PrizePattern();
                            LocalTourneyData.PreviousTourneyPlayerReward.Country.Rank = rank;
                        }
                    }
                    // Only a league prize raises the event. A reply that matched only global or
                    // premium prizes still makes IsRewardAvailable return true, but listeners are
                    // not told.
                    if (LocalTourneyData.PreviousTourneyPlayerReward.League != null)
                    {
                        // for displaying the reward UI
                        RewardAvailable();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Handled exception " + e.Message);
            }
        }

        /// <summary>
        /// Returns the 1-based position of the first row whose PlayerId equals
        /// LocalTourneyData.PlayerId, or 0 when the player is absent. For example, rows [A, B, me]
        /// give 3. A null list throws inside Exists; the catch turns that into 0, which every
        /// caller treats as no rank.
        /// </summary>
        int GetPlayerRank(List<LeaderboardTuple> leaderboard)
        {
            try
            {
                if (leaderboard.Exists((n) => { return n.PlayerId == LocalTourneyData.PlayerId; }))
                {
                    return leaderboard.FindIndex((tuple) => { return tuple.PlayerId == LocalTourneyData.PlayerId; })+1;
                }
                return 0;
            }
            catch (Exception e)
            {
                Debug.LogError("Handled error: " + e.Message);
                return 0;
            }

        }

        /// <summary>
        /// The stub check comes first, so stub mode works even when the tourney is disabled. When
        /// neither flag is set, the request is dropped without any reply, and a pending
        /// IsRefreshing is not cleared.
        /// </summary>
        public void SendRequest(TourneyRequest tourneyRequest)
        {
            try
            {
                if (TestFromStub)
                {
                    WelrinorSingleton<TourneyResponseStub>.Instance.Request(tourneyRequest);
                }
                else if (IsTourneyEnable)
                {
                    Debug.Log("tourney request ::=======>" + tourneyRequest.ToJson());
                    // The call runs as a coroutine on this MonoBehaviour, so it stops if the
                    // GameObject is deactivated or destroyed, and HandleResponse is then never
                    // called.
                    StartCoroutine(WelrinorSingleton<DalmelixAPI>.Instance.CallLambda("tourney", tourneyRequest.ToJson(), HandleResponse));
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Handled error: " + e.Message);
            }
        }

        /// <summary>
        /// The raw reply is logged before the success check, so failed calls are logged too.
        /// </summary>
        void HandleResponse(bool success, string message)
        {
            Debug.Log("tourney response ::=======>" + message);
            if (!success)
            {
                // A failed call brings no response; it still ends a refresh.
                IsRefreshing = false;
                return;
            }
            PopulateResponse(message);
        }

        /// <summary>
        /// The local copy is merged before OnTourneyResponse is raised, so listeners already see
        /// the updated LocalTourneyData. A parse failure logs an error and skips both steps.
        /// </summary>
        void PopulateResponse(string message)
        {
            try
            {
                TourneyResponse response = new TourneyResponse();
                response.FromJson(message);
                UpdateLocalCopy(response);
                OnTourneyResponse(response);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Handled error: " + e.Message);
            }
        }

        /// <summary>
        /// Save must come before Initialize. Initialize replaces LocalTourneyData and then reads
        /// the file back, so saving first turns the current state into PreviousLocalTourneyData.
        /// For example, a league id learned this session survives into the new instance's saved
        /// best rank and reward checks.
        /// </summary>
        internal void RefreshTourney()
        {
            if(!IsRefreshing)
            {
                IsRefreshing=true;
                Save();
                Initialize();
            }
        }

        /// <summary>
        /// Fills in the player id and country, then picks the tourneys active at the unbiased
        /// clock's now. Runs on each connection and after every reply that carries
        /// activeTourneyInfo.
        /// </summary>
        void CheckForActiveTourney()
        {
            try
            {
                // The player id is set only once the Dalmelix singleton is initialized and has a
                // non-empty UserId; otherwise the earlier value stays.
                if(WelrinorSingleton<Dalmelix>.Instance.IsInitialized && !string.IsNullOrEmpty(WelrinorSingleton<Dalmelix>.Instance.UserId))
                {
                    LocalTourneyData.PlayerId=WelrinorSingleton<Dalmelix>.Instance.UserId;
                }
                if(WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale!=null)
                {
                    LocalTourneyData.PlayerCountry = WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode;
                    Debug.Log("******************************************** country code is: " + WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode);
                }
                else
                {
                    // Uses the same fallback string as TryToGetCountry, so country boards and
                    // scores agree when no locale is known.
                    LocalTourneyData.PlayerCountry = "Country";
                }
                if (LocalTourneyData.ActiveTournies!=null)
                {
                    // Both bounds are strict, so a tourney is not ongoing at its exact start or
                    // end instant. When none matches, OnGoingTourney keeps its previous value.
                    ActiveTourneyInfo onGoingTourney= LocalTourneyData.ActiveTournies.Find(tourney=>tourney.StartDate<UnbiasedTime.Instance.UtcNow() && tourney.EndDate>UnbiasedTime.Instance.UtcNow());
                    if(onGoingTourney!=null)
                    {
                        LocalTourneyData.OnGoingTourney= onGoingTourney;
                        if(onGoingTourney!=null)
                        {
                             // Batches the country, global and premium boards with a league lookup
                             // for this player. The reply's mySignup can then supply
                             // OnGoingTourneyLeagueId.
                             SendRequest(new TourneyRequest("WelrinorTest")
                                .AddCountryLeaderboard(new CountryLeaderboard(onGoingTourney.TourneyId,LocalTourneyData.PlayerCountry))
                                .AddToruneyLeaderboard(new Leaderboard(onGoingTourney.TourneyId))
                                .AddPremiumLeaderboard(new Leaderboard(onGoingTourney.TourneyId))
                                .AddGetLeague(new TourneyAndPlayer(onGoingTourney.TourneyId,LocalTourneyData.PlayerId)));
                        }
                    }
                    // The signup window is checked on its own, so the same tourney can be both
                    // ongoing and upcoming. When nothing matches, UpComingTourney is left as it
                    // was.
                    ActiveTourneyInfo upComingTourney = LocalTourneyData.ActiveTournies.Find(tourney => tourney.SingupStartDate < UnbiasedTime.Instance.UtcNow() && tourney.SignupEndDate > UnbiasedTime.Instance.UtcNow());
                    if (upComingTourney != null)
                    {
                        LocalTourneyData.UpComingTourney=upComingTourney;
                    }
                }
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourney != null)
                {
                    // Passes 60*60*24*8 = 691200, which is eight days in seconds, together with
                    // the ongoing tourney's end date.
                    WelrinorSingleton<WelrinorEventManager>.Instance.ResetEventTo("DalmelixTourneyManager.TIMER_EVENT_TOURNEY", 60 * 60 * 24 * 8, LocalTourneyData.OnGoingTourney.EndDate);
                }
            }
            catch(Exception e)
            {
                Debug.LogError("Catched error: "+e.Message);
            }
        }

        /// <summary>
        /// Merges one reply into LocalTourneyData. Each leaderboard is classified by its first
        /// row's TourneyId. If it matches the ongoing tourney, the live board, its event and its
        /// timestamp are updated. If it matches the previous tourney, it goes into LastSeason. Any
        /// other id is ignored. Active info is handled first, so the ongoing tourney it selects is
        /// the one the boards below are compared against.
        /// </summary>
        void UpdateLocalCopy(TourneyResponse tourneyResponse)
        {
            try
            {
                if (tourneyResponse.activeTourneyInfo != null && tourneyResponse.activeTourneyInfo.Count>0)
                {
                    LocalTourneyData.UpdateActiveTourneyInfo(tourneyResponse.activeTourneyInfo);
                    CheckForActiveTourney();
                }
                if (tourneyResponse.lbTourney != null && tourneyResponse.lbTourney.Count>0)
                {
                    if (tourneyResponse.lbTourney[0].TourneyId==LocalTourneyData.OnGoingTourney?.TourneyId)
                    {
                        LocalTourneyData.UpdateTourneyLeaderboard(tourneyResponse.lbTourney);
                        GlobalTourneyLeaderboardRefresh(LocalTourneyData.GlobalLeaderboard);
                        LocalTourneyData.LastGlobalLBUpdateTime = UnbiasedTime.Instance.UtcNow();
                    }
                    else if(tourneyResponse.lbTourney[0].TourneyId==LocalTourneyData.PreviousTourney?.TourneyId)
                    {
                        LocalTourneyData.LastSeason.UpdateGlobalLeaderboard(tourneyResponse.lbTourney);
                    }
                }
                if (tourneyResponse.lbLeague != null && tourneyResponse.lbLeague.Count>0)
                {
                    if (tourneyResponse.lbLeague[0].TourneyId == LocalTourneyData.OnGoingTourney?.TourneyId)
                    {
                        // Rank and star total change only when the player appears in the board;
                        // otherwise CurrenLeagueRank keeps its last value.
                        LeaderboardTuple playerInLB= tourneyResponse.lbLeague.Find((tuple)=>tuple.PlayerId==LocalTourneyData.PlayerId);
                        if(playerInLB!=null)
                        {
                            LocalTourneyData.CurrenLeagueRank=tourneyResponse.lbLeague.IndexOf(playerInLB)+1;
                            LocalTourneyData.TotalStar=playerInLB.Score;
                        }
                        if(PreviousLocalTourneyData!=null)
                        {
                            // Keeps the better, lower rank, with 0 meaning no saved best. For
                            // example, saved 3 and current 5 keep 3; saved 0 and current 5 give 5;
                            // saved 7 and current 2 give 2. Without previous data BestLeagueRank
                            // is not touched.
                            if(PreviousLocalTourneyData.BestLeagueRank<LocalTourneyData.CurrenLeagueRank && PreviousLocalTourneyData.BestLeagueRank != 0)
                            {
                                LocalTourneyData.BestLeagueRank=PreviousLocalTourneyData.BestLeagueRank; 
                            }
                            else
                            {
                                LocalTourneyData.BestLeagueRank=LocalTourneyData.CurrenLeagueRank;
                            }
                        }
                        LocalTourneyData.UpdateLeagueLeaderboard(tourneyResponse.lbLeague);
                        LocalTourneyData.LastLeagueUpdateTime = UnbiasedTime.Instance.UtcNow();
                        LeagueLeaderboardRefresh(LocalTourneyData.LeagueLeaderboard);

                    }
                    else if (tourneyResponse.lbLeague[0].TourneyId == LocalTourneyData.PreviousTourney?.TourneyId)
                    {
                        LocalTourneyData.LastSeason.UpdateLeagueLeaderboard(tourneyResponse.lbLeague);
                    }
                }
                if (tourneyResponse.lbCountry!=null && tourneyResponse.lbCountry.Count>0)
                {
                    if (tourneyResponse.lbCountry[0].TourneyId == LocalTourneyData.OnGoingTourney?.TourneyId)
                    {
                        LocalTourneyData.UpdateCountryLeaderboard(tourneyResponse.lbCountry);
                        CountryTourneyLeaderboardRefresh(LocalTourneyData.CountryLeaderboard);
                        LocalTourneyData.LastCountryLBUpdateTime = UnbiasedTime.Instance.UtcNow();
                    }
                    else
                    if (tourneyResponse.lbCountry[0].TourneyId == LocalTourneyData.PreviousTourney?.TourneyId)
                    {
                        LocalTourneyData.LastSeason.UpdateCountryLeaderboard(tourneyResponse.lbCountry);
                    }
                }
                if (tourneyResponse.lbPremium!=null && tourneyResponse.lbPremium.Count>0)
                {
                    if (tourneyResponse.lbPremium[0].TourneyId == LocalTourneyData.OnGoingTourney?.TourneyId)
                    {
                        LocalTourneyData.UpdatePremiumLeaderbard(tourneyResponse.lbPremium);
                        PremiumLeaderboardRefresh(LocalTourneyData.PremiumLeaderboard);
                        LocalTourneyData.LastPremiumLBUpdateTime = UnbiasedTime.Instance.UtcNow();
                    }
                    else
                    if (tourneyResponse.lbPremium[0].TourneyId == LocalTourneyData.PreviousTourney?.TourneyId)
                    {
                        LocalTourneyData.LastSeason.UpdatePremiumLeaderboard(tourneyResponse.lbPremium);
                    }
                }
                if(tourneyResponse.savedScore!=null)
                {
                    LocalTourneyData.UpdateSavedScore(tourneyResponse.savedScore);
                }
                if(tourneyResponse.savedSignup!=null)
                {
                    LocalTourneyData.UpdateSavedSignUp(tourneyResponse.savedSignup);
                }
                // A known league id is what lets SendScore post scores and GetLeagueLeaderboard
                // fetch the league board.
                if(tourneyResponse.mySignup!=null && tourneyResponse.mySignup.LeagueId!=null)
                {
                    LocalTourneyData.OnGoingTourneyLeagueId=tourneyResponse.mySignup.LeagueId;
                }

                // A reward check runs only when the global board belongs to the saved session's
                // ongoing tourney and not to the current one, meaning that tourney has ended. A
                // reply without lbTourney never triggers it.
                if (tourneyResponse.lbTourney != null && tourneyResponse.lbTourney.Count > 0 && PreviousLocalTourneyData != null && PreviousLocalTourneyData.OnGoingTourney != null && tourneyResponse.lbTourney[0].TourneyId == PreviousLocalTourneyData.OnGoingTourney.TourneyId && tourneyResponse.lbTourney[0].TourneyId != LocalTourneyData.OnGoingTourney?.TourneyId)
                {
                    CheckForReward(tourneyResponse);
                }

               // Reached only when every step above succeeds; an exception earlier leaves
               // IsRefreshing as it was.
               IsRefreshing=false;
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: " + e.Message);
            }

        }

        /// <summary>
        /// Serializes LocalTourneyData to a fixed file under Application.persistentDataPath,
        /// overwriting the previous file. GetFromLocal reads the same path. Failures are logged,
        /// and the rest of the base save has already run.
        /// </summary>
        protected override void Save()
        {
            try
            {
                base.Save();
                string serializedData = WelrinorJsonConvert.Serialize(LocalTourneyData, string.Empty);
                File.WriteAllText(Application.persistentDataPath + "/PreviousTourneyData", serializedData);
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// The base behaviour runs first, then a full refresh. That refresh is skipped while one is
        /// already in flight.
        /// </summary>
        protected override void RefreshPause()
        {
            base.RefreshPause();
            RefreshTourney();
        }

        /// <summary>
        /// A missing file throws and is caught, so the first run logs an error with the full
        /// exception text and returns null.
        /// </summary>
        LocalTourneyData GetFromLocal()
        {
            try
            {
                string serializedData = File.ReadAllText(Application.persistentDataPath + "/PreviousTourneyData");
                return WelrinorJsonConvert.Deserialize<LocalTourneyData>(serializedData);
            }
            catch (Exception e)
            {
                Debug.LogError("Handled error :" + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Signs up for the ongoing tourney with the stored player id and country. Without an
        /// ongoing tourney, the dereference throws and is only logged.
        /// </summary>
        public void RegisterForTourney(int skill)
        {
            try
            {
                string playerId=LocalTourneyData.PlayerId;
                SendRequest(new TourneyRequest("WelrinorTest").AddTourneySignupDetails(new TourneySignUpDetials(LocalTourneyData.OnGoingTourney.TourneyId,playerId,LocalTourneyData.PlayerCountry,new CustomSkill(skill))));                      
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Returns true when there is no saved signup, when the saved skill differs, or when a
        /// saved non-null player id differs. Returns false when these match, or when an exception
        /// is caught.
        /// </summary>
        bool CheckDittoRegistration(string playerId,string country,int skill)
        {
            try
            {
                if(LocalTourneyData.SavedSignUp!=null)
                {
                    if(LocalTourneyData.SavedSignUp.Skill!=skill)
                    {
                        return true;
                    }
                    if(LocalTourneyData.SavedSignUp.PlayerId!=null && LocalTourneyData.SavedSignUp.PlayerId!=playerId)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Debug.LogError("Handled error: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The reply's mySignup.LeagueId is what UpdateLocalCopy stores as OnGoingTourneyLeagueId.
        /// </summary>
        public void GetTourneyLeagueFromSignup(string playerId)
        {
            try
            {
                SendRequest(new TourneyRequest("WelrinorTest").AddGetLeague(new TourneyAndPlayer(LocalTourneyData.OnGoingTourney.TourneyId,playerId)));                      
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Sends the same info request that Initialize sends.
        /// </summary>
        public void GetAvailableTourney()
        {
            try
            {
                SendRequest(new TourneyRequest("WelrinorTest").AddTourneyInfo(new TourneyInfo(true)));
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Uses a 15-minute cache. For example, if the last update was 10 minutes ago, the cached
        /// list is raised at once; after 20 minutes a request goes out and UpdateLocalCopy raises
        /// the event later. Without an ongoing tourney, the request line throws and is only logged.
        /// </summary>
        public void GetTourneyLeaderboard()
        {
            try
            {
            if (UnbiasedTime.Instance.UtcNow() - LocalTourneyData.LastGlobalLBUpdateTime > TimeSpan.FromMinutes(15))
            {
                SendRequest(new TourneyRequest("WelrinorTest").AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourney.TourneyId)));
            }
            else
            {
                GlobalTourneyLeaderboardRefresh(LocalTourneyData.GlobalLeaderboard);
            }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Does nothing, and raises no event, until a league id is known; otherwise uses the same
        /// 15-minute cache as the global board.
        /// </summary>
        public void GetLeagueLeaderboard()
        {
            try
            {
                 if(LocalTourneyData.OnGoingTourneyLeagueId!=null)
                 {
                    if (UnbiasedTime.Instance.UtcNow() - LocalTourneyData.LastLeagueUpdateTime > TimeSpan.FromMinutes(15))
                    {
                        SendRequest(new TourneyRequest("WelrinorTest").AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.OnGoingTourney.TourneyId,LocalTourneyData.OnGoingTourneyLeagueId)));                      
                    }
                    else
                    {
                        LeagueLeaderboardRefresh(LocalTourneyData.LeagueLeaderboard);
                    }
                 }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// No cache here: every call with an ongoing tourney sends a request.
        /// </summary>
        public void GetCountryLeaderboard()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourney != null)
                {
                    SendRequest(new TourneyRequest("WelrinorTest").AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.OnGoingTourney.TourneyId, LocalTourneyData.PlayerCountry)));                      
                }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Has no null guard or cache, unlike the country variant; with no ongoing tourney the
        /// exception is caught and logged.
        /// </summary>
        public void GetPremiumLeaderboard()
        {
            try
            {
                SendRequest(new TourneyRequest("WelrinorTest").AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourney.TourneyId)));                      
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Reads the board loaded from disk, not LocalTourneyData.LastSeason. Last-season boards
        /// merged this session show up here only after a Save and a reload by Initialize.
        /// </summary>
        public List<LeaderboardTuple> GetLastSeasonLeaderboard()
        {
            try
            {
                if(PreviousLocalTourneyData!=null && PreviousLocalTourneyData.LastSeason!=null && PreviousLocalTourneyData.LastSeason.GloblaLeaderboard!=null)
                {
                    return PreviousLocalTourneyData.LastSeason.GloblaLeaderboard;                        
                }
                return null;
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches all live boards in one request. The league board is added only once a league id
        /// is known.
        /// </summary>
        public void GetAllLeaderboards()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourney != null)
                {
                    TourneyRequest request = new TourneyRequest("WelrinorTest").AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.OnGoingTourney.TourneyId, LocalTourneyData.PlayerCountry))
                        .AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourney.TourneyId))
                        .AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourney.TourneyId));

                    if (LocalTourneyData.OnGoingTourneyLeagueId != null)
                    {
                        request.AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.OnGoingTourney.TourneyId, LocalTourneyData.OnGoingTourneyLeagueId));
                    }
                    SendRequest(request);
                }
            }
            catch(Exception e)
            {
                Debug.LogError("Catched exception :"+e.Message);
            }
        }
        
        
        /// <summary>
        /// Falls back from the current league board to the global board, and returns null when
        /// neither exists.
        /// </summary>
        public List<LeaderboardTuple> GetTestLastSeason()
        {
            if(LocalTourneyData.LeagueLeaderboard!=null)
            {
                return LocalTourneyData.LeagueLeaderboard;
            }
            else if (LocalTourneyData.GlobalLeaderboard != null)
            {
                return LocalTourneyData.GlobalLeaderboard;
            }
            return null;
        }

        /// <summary>
        /// With a league id, buffered stars are merged into the score, keeping the higher value per
        /// key. For example, buffer {L1:3} and score {L1:2, L2:1} send {L1:3, L2:1}. Without a
        /// league id, the call registers at the highest unlocked level, asks for the league and
        /// buffers the stars, so a later score carries them once the league id arrives.
        /// </summary>
        public void SendScore(string playerId,ScoreFormat scoreFormat)
        {
            try
            {
                if(IsTourneyEnable)
                {
                    if(LocalTourneyData != null && LocalTourneyData.OnGoingTourneyLeagueId!=null)
                    {
                        if(LocalTourneyData.StarsBeforeLeagueID!=null)
                        {
                            foreach(KeyValuePair<string,int> starInfo in LocalTourneyData.StarsBeforeLeagueID)
                            {
                                if(scoreFormat.Stars.ContainsKey(starInfo.Key))
                                {
                                    if(scoreFormat.Stars[starInfo.Key]<starInfo.Value)
                                    {
                                        scoreFormat.Stars[starInfo.Key]=starInfo.Value;
                                    }       
                                }
                                else
                                {
                                    scoreFormat.AddScore(starInfo.Key,starInfo.Value);
                                }
                            }
                        }
                        // The buffer is cleared once merged into this score, so the next score
                        // starts without those stars.
                        LocalTourneyData.StarsBeforeLeagueID = null;
                        SendRequest(new TourneyRequest("WelrinorTest").AddTourneyScore(new TourneyInstanceForScore(LocalTourneyData.OnGoingTourney.TourneyId,LocalTourneyData.OnGoingTourneyLeagueId,playerId,IsPremiumUser(),TryToGetCountry(),new PlayerData(TryToGetAvtar(),TryToGetPlayerName()),scoreFormat)));
                        Debug.Log("score posted: :" + WelrinorJsonConvert.Serialize(scoreFormat, string.Empty));

                    }
                    else
                    {
                        RegisterForTourney(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked);
                        // The league lookup uses the Cognito id, while registration above uses
                        // LocalTourneyData.PlayerId.
                        GetTourneyLeagueFromSignup(WelrinorSingleton<DalmelixLogin>.Instance.CognitoId);
                        SaveStarsToLocal(scoreFormat);
                    }
                }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled error: "+e.Message);
            }
        }

        /// <summary>
        /// Keeps the highest value seen per star key. Because the buffer lives in LocalTourneyData
        /// and is copied in SetLocalTourneyDataFromPreviousData, it survives a Save and reload.
        /// </summary>
        void SaveStarsToLocal(ScoreFormat scrFormat)
        {
            try
            {
                if (LocalTourneyData != null)
                {
                    LocalTourneyData.StarsBeforeLeagueID = LocalTourneyData.StarsBeforeLeagueID ?? new Dictionary<string, int>();
                    foreach(KeyValuePair<string,int> star in scrFormat.Stars)
                    {
                        if(LocalTourneyData.StarsBeforeLeagueID.ContainsKey(star.Key))
                        {
                            if(star.Value>LocalTourneyData.StarsBeforeLeagueID[star.Key])
                            {
                                LocalTourneyData.StarsBeforeLeagueID[star.Key]=star.Value;
                            }
                        }
                        else
                        {
                            LocalTourneyData.StarsBeforeLeagueID.Add(star.Key,star.Value);
                        }
                    }

                }
            }
            catch(Exception e)
            {
                Debug.LogError("Handled exception: "+e.Message);
            }
        }

        /// <summary>
        /// Compares strictly, so with the default 0 any recorded purchase amount above zero counts
        /// as premium. Any exception yields false.
        /// </summary>
        bool IsPremiumUser(int defaultScale = 0)
        {
            try
            {
                return WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > defaultScale;
            }
            catch
            {
                return false;
            }
        }

        public bool CanShowTourneyUI()
        {
            return IsTourneyUIEnable && IsTourneyUnlocked;
        }

        public bool IsLeagueIdAvailable()
        {
            if(LocalTourneyData!=null && LocalTourneyData.OnGoingTourneyLeagueId!=null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when a reward object exists, has not been collected, and has at least one
        /// league, global or premium prize. A country rank alone never counts.
        /// </summary>
        public bool IsRewardAvailable()
        {
            if(LocalTourneyData!=null)
            {
                if (LocalTourneyData.PreviousTourneyPlayerReward ==null)
                {
                    return false;
                }
                if (LocalTourneyData.IsPreviousRewardCollected)
                {
                    return false;
                }
                if (LocalTourneyData.PreviousTourneyPlayerReward.League == null && LocalTourneyData.PreviousTourneyPlayerReward.Global == null && LocalTourneyData.PreviousTourneyPlayerReward.Premium == null)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the new stars differ from the saved score in count, key or value. It
        /// returns false when they are identical, when no score is saved, or on error.
        /// </summary>
        bool CheckDittoScore(ScoreFormat scoreFormat)
        {
            try
            {
                if(LocalTourneyData.SavedScore!=null)
                {
                    if(LocalTourneyData.SavedScore.CustomScore.Stars.Count!=scoreFormat.Stars.Count)
                    {
                        return true;
                    }
                    foreach(KeyValuePair<string,int> starValue in scoreFormat.Stars)
                    {
                        if(LocalTourneyData.SavedScore.CustomScore.Stars.ContainsKey(starValue.Key))
                        {
                            if(LocalTourneyData.SavedScore.CustomScore.Stars[starValue.Key]!=starValue.Value)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Debug.LogError("Handled exception: "+e.Message);
                return false;
            }
        }
        
        /// <summary>
        /// A null locale throws here and falls back to the same placeholder used in
        /// CheckForActiveTourney.
        /// </summary>
        string TryToGetCountry()
        {
            try
            {
                return WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode;
 
            }
            catch
            {
                return "Country";
            }
        }

        /// <summary>
        /// Uses the profile id when it has been marked updated; otherwise the avatar saved in
        /// obscured prefs; otherwise 0.
        /// </summary>
        int TryToGetAvtar()
        {
            try
            {
                if(LocalTourneyData.IsProfileIdUpdated)
                {
                    return LocalTourneyData.PlayerProfileId;
                }
                DalmelixUserData userData = WelrinorJsonConvert.DeserializeObscuredPrefs<DalmelixUserData>("DalmelixUserDataManager.LastSavedData");
                if (userData != null)
                {
                    return userData.PlayerAvtaar;
                }
                return 0;
            }
            catch (Exception e)
            {
                Debug.LogError("Handled exception: "+e.Message);
                return 0;
            }
        }

        /// <summary>
        /// Generates a random name once and stores it in LocalTourneyData, so later scores and
        /// later sessions (through Save) reuse the same name.
        /// </summary>
        string TryToGetPlayerName()
        {
            try
            {
                if(LocalTourneyData.PlayerName!=null)
                {
                    return LocalTourneyData.PlayerName;
                }
                LocalTourneyData.PlayerName=RandomNameUtil.GetRandomName();
                return LocalTourneyData.PlayerName;
                
            }
            catch(Exception e)
            {
                Debug.LogError("Handled exception: "+e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Compares the player's current position with their position in the board loaded from the
        /// last save. A null PreviousLocalTourneyData throws and returns UNKNOWN.
        /// </summary>
        public RankStatus GetPlayerRankStatus(string playerId,TourneyType type)
        {
            try
            {
                switch(type)
                {
                    case TourneyType.LEAGUE:
                        return CalculateRankStatus(LocalTourneyData.LeagueLeaderboard,PreviousLocalTourneyData.LeagueLeaderboard,playerId);
                    case TourneyType.COUNTRY:
                        return CalculateRankStatus(LocalTourneyData.CountryLeaderboard,PreviousLocalTourneyData.CountryLeaderboard,playerId);
                    case TourneyType.GLOBAL:
                        return CalculateRankStatus(LocalTourneyData.GlobalLeaderboard,PreviousLocalTourneyData.GlobalLeaderboard,playerId);
                    case TourneyType.PREMIUM:
                        return CalculateRankStatus(LocalTourneyData.PremiumLeaderboard,PreviousLocalTourneyData.PremiumLeaderboard,playerId);
                    default:
                        return RankStatus.UNKNOWN;
                }
            }
            catch
            {
                return RankStatus.UNKNOWN;
            }
        }

        /// <summary>
        /// Find returns null for an absent player, and IndexOf then gives -1, which CompareRank
        /// maps to NO_CHANGE. A null or empty board on either side gives UNKNOWN.
        /// </summary>
        RankStatus CalculateRankStatus(List<LeaderboardTuple> current, List<LeaderboardTuple> previous,string playerId)
        {
            try
            {
                if(previous!=null && current!=null && current.Count>0 && previous.Count>0)
                {
                    return CompareRank(current.IndexOf(current.Find((row)=>row.PlayerId==playerId)),previous.IndexOf(previous.Find((row)=>row.PlayerId==playerId)));                    
                }
                return RankStatus.UNKNOWN;
            }
            catch
            {
                return RankStatus.UNKNOWN;
            }
        }

        /// <summary>
        /// Indices are 0-based, and a lower index is a better place. For example, current 2 and
        /// previous 5 give UP; current 5 and previous 2 give DOWN; equal indices or any -1 give
        /// NO_CHANGE.
        /// </summary>
        RankStatus CompareRank(int current,int previous)
        {
            if(current<0 || previous<0)
            {
                return RankStatus.NO_CHANGE;
            }
            if(current>previous)
            {
                return RankStatus.DOWN;
            }
            else if(current<previous)
            {
                return RankStatus.UP;
            }
            else
            {
                return RankStatus.NO_CHANGE;
            }
        }

        /// <summary>
        /// Computes the delay to the reminder time, then cancels any notification whose id is held.
        /// </summary>
        void SetTourneyEndNotification()
        {
            int secondsLeft = ScheduleTourneyNotificationTime(LocalTourneyData.OnGoingTourney.EndDate);
            CancelTourneyNotification();
            Debug.Log("Setting Tourney new notifications");
        }

        /// <summary>
        /// Shifts a UTC time by the local offset in effect now. For example, at +05:30, 10:00 UTC
        /// becomes 15:30. A daylight-saving change before that date is not taken into account.
        /// </summary>
        DateTime GetCurrentTimeFromUTC(DateTime utc)
        {
            return utc.Add(DateTime.Now-DateTime.UtcNow);
        }

        /// <summary>
        /// .Date drops the time of day and -14 hours steps back to 10:00 local on the day before.
        /// For example, an end at 18:00 local gives 10:00 the previous day. The result is in
        /// seconds from the unbiased clock's now, and is negative if that moment has already
        /// passed.
        /// </summary>
        int ScheduleTourneyNotificationTime(DateTime endDate)
        {
            DateTime notificationDate = GetCurrentTimeFromUTC(endDate).Date.AddHours(-14);
            return (int)(notificationDate - UnbiasedTime.Instance.Now()).TotalSeconds;
        }

        /// <summary>
        /// Skips the cancel when no id is held or no notification controller instance exists.
        /// </summary>
        void CancelTourneyNotification()
        {
            if (notificationId != null && WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.HasInstance)
                WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.Instance.CancelLocalNotification(notificationId.Value);
        }
    }
}
