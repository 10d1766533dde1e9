/*
 * Inspector-driven test harness for the tourney API and related UI. Public fields set in the
 * inspector supply ids, names and scores. A set of booleans chooses which operations
 * SendTourneyRequest bundles into one request for the DalmelixTourneyManager singleton. Other
 * methods try a reward popup with fixed prizes, turn an HSV vector into an image colour, show a
 * toast, and write every generated player name to a file.
 */
namespace Welrinor.Dalmelix.API
{
    using UnityEngine;
    using Welrinor;
    using UnityEngine.UI;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class TestTourney : MonoBehaviour
    {
        public string PlayerId;

        public string PlayerName;

        public bool IsPremium;

        public int Level;

        public int Score;

        public int Skill;

        public string TourneyId;

        public string LeagueId;

        public string Country;

        public TourneyRewardPopupView TourneyRewardPopupView;

        public Vector3 HSV;

        public Image TestImage;

        /// <summary>
        /// Each flag that is on adds one operation to the same request when SendTourneyRequest
        /// runs, and several can be on at once.
        /// </summary>
        public bool GetTourneyInfo;
        public bool GlobalLeaderboard;
        public bool CountryLeaderboard;
        public bool LeagueLeaderboard;
        public bool PremiumLeaderboard;
        public bool RegisterTourney;
        public bool GetTourneyLeagueFromSignup;
        public bool SendScore;
        public bool GetTourneyScore;


        private void OnReceivingResponse(TourneyResponse res)
        {
        }

        public void CovertToColor()
        {
            TestImage.color = new Color(HueToColorUtility.GetColor(HSV, 1).r, HueToColorUtility.GetColor(HSV, 1).g,
                HueToColorUtility.GetColor(HSV, 1).b, HueToColorUtility.GetColor(HSV, 1).a);
        }

        public void TestReward()
        {
            // Fixed prizes: league rank 1, global rank 3 and premium rank 13, each with 30 coins
            // and 5 power-ups and a RankRange holding just that rank; Country stays null. The
            // inner braces only group the assignments.
            PlayerReward playerReward = new PlayerReward();
            {
                playerReward.League = new PrizePattern();
                playerReward.League.RankRange = new List<int> { 1 };
                playerReward.League.Rank = 1;
                playerReward.League.Coin = 30;
                playerReward.League.PowerUp = 5;
            }
            {
                playerReward.Global = new PrizePattern();
                playerReward.Global.RankRange = new List<int> { 3 };
                playerReward.Global.Rank = 3;
                playerReward.Global.Coin = 30;
                playerReward.Global.PowerUp = 5;

            }
            {
                playerReward.Premium = new PrizePattern();
                playerReward.Premium.RankRange = new List<int> { 13 };
                playerReward.Premium.Coin = 30;
                playerReward.Premium.Rank = 13;
                playerReward.Premium.PowerUp = 5;
            }
            TourneyRewardPopupView.TestTourneyReward(playerReward);
        }

        public void SendTourneyRequest()
        {
            // Operations are appended in the fixed order below, and the request is sent even when
            // no flag is set.
            var tr = new TourneyRequest("WelrinorTest");

            if (GetTourneyScore)
            {
                tr.AddGetTourneyScore(new TourneyAndPlayer(TourneyId, PlayerId));
            }

            if (GetTourneyInfo)
            {
                tr.AddTourneyInfo(new TourneyInfo(true));
            }

            if (GlobalLeaderboard)
            {
                tr.AddToruneyLeaderboard(new Leaderboard(TourneyId));
            }

            if (PremiumLeaderboard)
            {
                tr.AddPremiumLeaderboard(new Leaderboard(TourneyId));
            }

            if (CountryLeaderboard)
            {
                tr.AddCountryLeaderboard(new CountryLeaderboard(TourneyId, Country));
            }

            if (LeagueLeaderboard)
            {
                tr.AddGetLeagueLeaderboard(new LeagueLeaderboard(TourneyId, LeagueId));
            }

            if (RegisterTourney)
            {
                tr.AddTourneySignupDetails(new TourneySignUpDetials(TourneyId, PlayerId, Country, new CustomSkill(Skill)));
            }

            if (GetTourneyLeagueFromSignup)
            {
                tr.AddGetLeague(new TourneyAndPlayer(TourneyId, PlayerId));
            }

            if (SendScore)
            {
                // The level, as text, is the score key and Score is its value; the 2 passed to
                // PlayerData is fixed.
                tr.AddTourneyScore(new TourneyInstanceForScore(TourneyId, LeagueId, PlayerId, IsPremium, Country, new PlayerData(2, PlayerName), new ScoreFormat().AddScore(Level.ToString(), Score)));
            }

            WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
        }

        public void GetAllPossibleUserNames()
        {
            PlayerNamingOptions playerNamingOptions;
            // Resources.Load returns null when no PlayerNamingOptions text asset exists, and the
            // ToString call then throws.
            playerNamingOptions = WelrinorJsonConvert.Deserialize<PlayerNamingOptions>(Resources.Load<TextAsset>("PlayerNamingOptions").ToString());

            var adjectives = playerNamingOptions.Adjectives;
            var nouns = playerNamingOptions.Nouns;
            List<string> total = new List<string>();
            // Every adjective is paired with every noun, and each pair gets suffixes 0 to 99 with
            // no separator. For example, 10 adjectives and 20 nouns give 10 × 20 × 100 = 20,000
            // names.
            foreach (var adjective in adjectives)
            {
                foreach (var noun in nouns)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        total.Add(adjective + "" + noun + i);
                    }
                }
            }

            // The list is written as a JSON array to a file named Name in the persistent data
            // path, replacing any earlier file, and the path is logged.
            System.IO.File.WriteAllText(Application.persistentDataPath + "/Name", JsonConvert.SerializeObject(total));
            Debug.Log("hogaya kaam at: " + Application.persistentDataPath + "/Name");

        }

        public void ShowTest()
        {
            // Shows PlayerId as a toast through the WelrinorToast singleton.
            WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor(PlayerId);
        }
    }
}
