using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using WelrinorFire;
using Xunit;

public class TourneyTests : EngineTest
{
    /// <summary>A tourney server on this machine, for the game's own client to post to.</summary>
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly List<string> Bodies = new List<string>();
        public Func<string, (int, string)> Answer = body => (200, "{}");
        public readonly string Url;

        public Server()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); } catch { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (Bodies) Bodies.Add(context.Request.Url.AbsolutePath + " " + body);
                var (status, text) = Answer(body);
                context.Response.StatusCode = status;
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public string Last { get { lock (Bodies) return Bodies.LastOrDefault(); } }

        public void Dispose() => listener.Close();
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++) { Run(0.02f); Thread.Sleep(4); }
        Assert.True(done());
    }

    static string Date(double days) => "\"" + DateTime.UtcNow.AddDays(days).ToString("o") + "\"";

    static string Info(string id) =>
        "{\"activeTourneyInfo\":[{\"TourneyId\":\"" + id + "\",\"StartDate\":" + Date(-1) + ",\"EndDate\":" + Date(1) + "}]}";

    static string Board(string tourney, params string[] players) =>
        "[" + string.Join(",", players.Select((p, i) => "{\"TourneyId\":\"" + tourney + "\",\"PlayerId\":\"" + p + "\",\"Score\":" + (100 - i) + "}")) + "]";

    static void EnableTourney(bool on) => WelrinorFireConfig.defaultConfigValues["enable_tourney_v2"] = on;

    public TourneyTests()
    {
        DalmelixAPISetting.Instance.endpoint = "http://localhost:8080/";
    }

    [Fact]
    public void StubAnswersTheTourneyInfoAndTheBoardsLeagueAndEventsFollow()
    {
        var manager = DalmelixTourneyManager.Instance;
        manager.Initialize();
        manager.TestFromStub = true;
        List<LeaderboardTuple> global = null;
        Action<List<LeaderboardTuple>> onGlobal = board => global = board;
        DalmelixTourneyManager.GlobalTourneyLeaderboardRefresh += onGlobal;
        try
        {
            manager.GetAvailableTourney();
        }
        finally
        {
            DalmelixTourneyManager.GlobalTourneyLeaderboardRefresh -= onGlobal;
        }
        LocalTourneyData data = manager.LocalTourneyData;
        Assert.Equal("T1", data.OnGoingTourney.TourneyId);
        Assert.Equal(16, global.Count);
        Assert.Equal("$$", global[0].PlayerId);
        Assert.Same(global, data.GlobalLeaderboard);
        Assert.Equal(16, data.CountryLeaderboard.Count);
        Assert.Contains(data.OnGoingTourneyLeagueId, new[] { "1", "2" });
        Assert.True(manager.IsLeagueIdAvailable());

        // A refresh keeps the player's name and avatar and starts on a new local copy.
        manager.RefreshTourney();
        Assert.Equal(("TestUser01", 7), (manager.LocalTourneyData.PlayerName, manager.LocalTourneyData.PlayerProfileId));
        Assert.Null(manager.LocalTourneyData.OnGoingTourney);
        Assert.Equal(16, manager.PreviousLocalTourneyData.GlobalLeaderboard.Count);
        Assert.True(manager.IsRewardAvailable());
    }

    [Fact]
    public void ClientPostsToTheSettingsEndpointRegistersKeepsEarlyStarsAndPostsScores()
    {
        using var server = new Server();
        server.Answer = body =>
            body.Contains("OpGetTourneyInfo") ? (200, Info("T9"))
            : body.Contains("OpGetTourneyLb") ? (200, "{\"lbTourney\":" + Board("T9", "a", "b") + "}")
            : body.Contains("OpGetTourneySignup") ? (200, "{\"mySignup\":{\"TourneyId\":\"T9\",\"LeagueId\":\"L3\"}}")
            : (200, "{}");
        DalmelixAPISetting.Instance.endpoint = server.Url;
        var manager = DalmelixTourneyManager.Instance;
        manager.Initialize();
        manager.IsTourneyEnable = true;
        var answers = new List<TourneyResponse>();
        Action<TourneyResponse> onAnswer = answers.Add;
        DalmelixTourneyManager.OnTourneyResponse += onAnswer;
        try
        {
            manager.GetAvailableTourney();
            RunUntil(() => manager.LocalTourneyData.GlobalLeaderboard?.Count == 2);
            Assert.Equal("/tourney {\"Game\":\"WelrinorTest\",\"OpGetTourneyInfo\":{\"Active\":true}}", server.Bodies[0]);
            Assert.Equal("T9", manager.LocalTourneyData.OnGoingTourney.TourneyId);
            Assert.Null(manager.LocalTourneyData.OnGoingTourneyLeagueId);

            // Stars won before the league is known are kept, then posted with the next score.
            manager.SendScore("me", new ScoreFormat().AddScore("12", 2));
            RunUntil(() => manager.IsLeagueIdAvailable());
            Assert.Contains(server.Bodies, b => b.Contains("\"OpTourneySignup\":{\"TourneyId\":\"T9\""));
            manager.SendScore("me", new ScoreFormat().AddScore("13", 3));
            RunUntil(() => server.Last.Contains("OpTourneyScore"));
            Assert.Contains("\"LeagueId\":\"L3\",\"PlayerId\":\"me\",\"IsPremium\":false", server.Last);
            Assert.Contains("\"Stars\":{\"13\":3,\"12\":2}", server.Last);

            // A failed call changes nothing and raises no answer.
            RunUntil(() => answers.Count == server.Bodies.Count);
            int count = answers.Count;
            server.Answer = body => (500, "boom");
            manager.GetPremiumLeaderboard();
            RunUntil(() => Engine.Log.Contains("Error: Dalmelix tourney failed: HTTP/1.1 500"));
            Assert.Contains(Errors(), e => e.StartsWith("Error: Handled error: Unexpected character"));
            Assert.Null(manager.LocalTourneyData.PremiumLeaderboard);
            Assert.Equal(count, answers.Count);
        }
        finally
        {
            DalmelixTourneyManager.OnTourneyResponse -= onAnswer;
        }
    }

    [Fact]
    public void LastSeasonsRanksPickThePrizeWhoseRankRangeHoldsThem()
    {
        WelrinorSingleton<Dalmelix>.Instance.enabled = true;
        Run(0.05f);
        string me = WelrinorSingleton<Dalmelix>.Instance.UserId;
        var last = new LocalTourneyData
        {
            OnGoingTourneyLeagueId = "L1",
            OnGoingTourney = new ActiveTourneyInfo { TourneyId = "T0", EndDate = DateTime.UtcNow.AddDays(-1) }
        };
        last.OnGoingTourney.TournamentData = new TournamentData { Reward = new Reward
        {
            League = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1, 2, 3 }, Coin = 50 }, new PrizePattern { RankRange = new List<int> { 4, 5, 6 }, Coin = 10 } },
            Global = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1, 2 }, Coin = 90 } },
            Premium = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1 }, Coin = 70 } }
        } };
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Application.persistentDataPath + "/PreviousTourneyData", WelrinorJsonConvert.Serialize(last, string.Empty));

        using var server = new Server();
        server.Answer = body =>
        {
            if (body.Contains("OpGetTourneyInfo")) return (200, Info("T1"));
            if (!body.Contains("\"T0\"")) return (200, "{}");
            Thread.Sleep(200);
            return (200, "{\"lbLeague\":" + Board("T0", "a", "b", "c", "d", me) + ",\"lbTourney\":" + Board("T0", "a", me)
                         + ",\"lbPremium\":" + Board("T0", "a", "b") + "}");
        };
        DalmelixAPISetting.Instance.endpoint = server.Url;
        int rewards = 0;
        Action onReward = () => rewards++;
        DalmelixTourneyManager.RewardAvailable += onReward;
        EnableTourney(true);
        try
        {
            var manager = DalmelixTourneyManager.Instance;
            manager.Initialize();
            RunUntil(() => rewards == 1);
            Assert.Contains(server.Bodies, b => b.Contains("\"OpGetLeagueLb\":{\"TourneyId\":\"T0\",\"LeagueId\":\"L1\"}"));
            PlayerReward reward = manager.LocalTourneyData.PreviousTourneyPlayerReward;
            Assert.Equal((5, 10), (reward.League.Rank, reward.League.Coin));
            Assert.Equal((2, 90), (reward.Global.Rank, reward.Global.Coin));
            Assert.Null(reward.Premium);
            Assert.True(manager.IsRewardAvailable());
        }
        finally
        {
            EnableTourney(false);
            DalmelixTourneyManager.RewardAvailable -= onReward;
        }
    }

    [Fact]
    public void SettingsAssetIsReadAndResetAndValidationBodyLeavesEmptyValuesOut()
    {
        Assert.Equal("welrinor", DalmelixAPISetting.getGameId());
        Assert.Equal("local", DalmelixAPISetting.getAPIKey());
        DalmelixAPISetting.enableTesting(true);
        Assert.True(DalmelixAPISetting.isTesting());
        DalmelixAPISetting.enableTesting(false);

        var request = new ValidateRequestGoogle("t1", "data", "sig", "GemSmall", "Small", 0.99, "USD", "", "");
        request.Set("t1", "GemSmall", "Small", 0.99, "USD", 5, 10);
        string json = request.ToJson();
        Assert.Contains("\"gameId\":\"welrinor\"", json);
        Assert.Contains("\"maxDays\":1", json);
        Assert.Contains("\"purchaseData\":\"data\"", json);
        Assert.DoesNotContain("advId", json);

        DalmelixAPISetting.resetSettings();
        Assert.Equal("", DalmelixAPISetting.getGameId());
        DalmelixAPISetting.Instance.SetGameId("welrinor");
        DalmelixAPISetting.Instance.SetAPIKey("local");
    }
}
