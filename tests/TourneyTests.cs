/*
 * Tests the tourney feature end to end: the manager's stub and HTTP paths, the API settings asset,
 * and the tourney screens built as their scenes would build them. The nested Server runs an
 * HttpListener on a free loopback port, records each request's path and body, and answers through
 * a function each test can swap; tests point DalmelixAPISetting's endpoint at its Url. Screen
 * builds a component inactive, lets Fill give every unset serialized field an object of its own,
 * runs an optional setup, then activates it. The manager and settings are shared singletons, so
 * each test calls Initialize first and undoes its handlers and flags in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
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
        /// <summary>
        /// Each entry is the request path, a space, then the body, e.g. "/tourney {...}". It is
        /// locked because Handle runs on pool threads while tests read it.
        /// </summary>
        public readonly List<string> Bodies = new List<string>();
        /// <summary>
        /// Called from Handle for every request, so a reassignment applies only to requests served
        /// after it. The default answers 200 with an empty JSON object.
        /// </summary>
        public Func<string, (int, string)> Answer = body => (200, "{}");
        public readonly string Url;

        public Server()
        {
            // Binding to port 0 makes the OS pick a free port; the probe is stopped at once so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // Serving runs in the background, so the constructor returns once the listener is up.
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Close makes the pending GetContextAsync throw, which ends the loop; Dispose
                // relies on this.
                try { context = await listener.GetContextAsync(); } catch { return; }
                // Each request gets its own task, so an answer that blocks does not hold up
                // others. The season test needs this: its board answer waits until the info
                // request has been served.
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            // The body is recorded before answering, so once a test sees a response its request is
            // already in Bodies.
            lock (Bodies) Bodies.Add(context.Request.Url.AbsolutePath + " " + body);
            var (status, text) = Answer(body);
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            // Closing the response sends it to the client.
            context.Response.Close();
        }

        /// <summary>
        /// Null while no request has come.
        /// </summary>
        public string Last { get { lock (Bodies) return Bodies.LastOrDefault(); } }

        public void Dispose() => listener.Close();
    }

    /// <summary>Builds a screen as its scene would: every unset serialized object, component, sprite
    /// or chest of the screen, and of the game's components it holds, gets an object of its own.</summary>
    static T Screen<T>(params (string field, object value)[] fields) where T : Component => Screen<T>(null, fields);

    /// <summary>
    /// Activation comes last, so the screen's start-up code sees the filled fields and whatever
    /// setup changed.
    /// </summary>
    static T Screen<T>(Action<T> setup, params (string field, object value)[] fields) where T : Component
    {
        T screen = Build<T>(false, fields);
        // Seeding the set with T stops a screen from creating another copy of itself through its
        // own fields.
        Fill(screen, 3, new HashSet<Type> { typeof(T) });
        setup?.Invoke(screen);
        screen.gameObject.SetActive(true);
        return screen;
    }

    static void Fill(Component owner, int depth, HashSet<Type> building)
    {
        // Walks from the concrete type up to MonoBehaviour; DeclaredOnly makes each level list
        // only its own fields, so none is visited twice.
        for (Type t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity would serialize are filled: public ones or those marked
                // SerializeField.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                object value = f.GetValue(owner);
                // Unity objects use their overloaded comparison, so a destroyed object counts as
                // unset; any field already holding a value is left as it is.
                if (value is UnityEngine.Object o ? o != null : value != null) continue;
                Type type = f.FieldType;
                // Assets are named after their field, so tests can tell which one a screen picked,
                // as with "GoldMedal" or "goldChestData".
                if (type == typeof(Sprite)) f.SetValue(owner, new Sprite { name = f.Name });
                else if (type == typeof(SkeletonDataAsset)) f.SetValue(owner, new SkeletonDataAsset { name = f.Name });
                else if (type == typeof(GameObject)) f.SetValue(owner, Child<Transform>(owner, f.Name).gameObject);
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !building.Contains(type))
                {
                    // Each made component sits on its own child object named after the field.
                    Component made = Child<Transform>(owner, f.Name).gameObject.AddComponent(type);
                    f.SetValue(owner, made);
                    // Only the game's own components, from the assembly holding BaseManager, are
                    // filled in turn. Screen starts at depth 3, so fields three levels down are
                    // still created and filled, while those made at depth 0 are left unfilled.
                    // Each branch gets its own copy of the set, so sibling fields may reuse a type
                    // while a chain cannot loop.
                    if (depth > 0 && type.Assembly == typeof(BaseManager).Assembly)
                        Fill(made, depth - 1, new HashSet<Type>(building) { type });
                }
            }
    }

    /// <summary>
    /// Makes a new object named name under parent and gives it a T.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Popups show and hide through their CanvasGroup; the tests read 1 as shown and 0 as hidden.
    /// </summary>
    static float Alpha(Component popup) => popup.GetComponent<CanvasGroup>().alpha;

    /// <summary>
    /// A quoted round-trip ISO 8601 time, days from now; -1 gives this time yesterday.
    /// </summary>
    static string Date(double days) => "\"" + DateTime.UtcNow.AddDays(days).ToString("o") + "\"";

    /// <summary>
    /// One active tourney lasting two days from start. The default -1 means it began yesterday and
    /// ends tomorrow; 1 means it starts tomorrow.
    /// </summary>
    static string Info(string id, double start = -1) =>
        "{\"activeTourneyInfo\":[{\"TourneyId\":\"" + id + "\",\"StartDate\":" + Date(start) + ",\"EndDate\":" + Date(start + 2) + "}]}";

    /// <summary>
    /// Scores fall by one per position, so a player's rank is its place in the list: Board("T0",
    /// "a", me) gives a 100 and me 99, rank 2.
    /// </summary>
    static string Board(string tourney, params string[] players) =>
        "[" + string.Join(",", players.Select((p, i) => "{\"TourneyId\":\"" + tourney + "\",\"PlayerId\":\"" + p + "\",\"Score\":" + (100 - i) + "}")) + "]";

    static void EnableTourney(bool on) => WelrinorFireConfig.defaultConfigValues["enable_tourney_v2"] = on;

    public TourneyTests()
    {
        // xUnit makes a new instance per test, so every test starts with this endpoint whatever an
        // earlier test set.
        DalmelixAPISetting.Instance.endpoint = "http://localhost:8080/";
    }

    [Fact]
    public void StubAnswersTheTourneyInfoAndTheBoardsLeagueAndEventsFollow()
    {
        var manager = DalmelixTourneyManager.Instance;
        manager.Initialize();
        // In stub mode no request is made; the asserts follow the call directly, so the stub
        // answers within it.
        manager.TestFromStub = true;
        List<LeaderboardTuple> global = null;
        Action<List<LeaderboardTuple>> onGlobal = board => global = board;
        // The handler is removed in finally because the event is static and would outlive the
        // test.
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
        // Each request is answered according to the operation named in its body; the signup answer
        // gives league L3.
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
            // The two-row board from the lb answer shows the HTTP round trips have finished.
            Until(() => manager.LocalTourneyData.GlobalLeaderboard?.Count == 2);
            Assert.Equal("/tourney {\"Game\":\"WelrinorTest\",\"OpGetTourneyInfo\":{\"Active\":true}}", server.Bodies[0]);
            Assert.Equal("T9", manager.LocalTourneyData.OnGoingTourney.TourneyId);
            Assert.Null(manager.LocalTourneyData.OnGoingTourneyLeagueId);

            // Stars won before the league is known are kept, then posted with the next score.
            manager.SendScore("me", new ScoreFormat().AddScore("12", 2));
            Until(() => manager.IsLeagueIdAvailable());
            Assert.Contains(server.Bodies, b => b.Contains("\"OpTourneySignup\":{\"TourneyId\":\"T9\""));
            // This score goes out with the league from the signup answer and carries both its own
            // stars and the held ones.
            manager.SendScore("me", new ScoreFormat().AddScore("13", 3));
            Until(() => server.Last.Contains("OpTourneyScore"));
            Assert.Contains("\"LeagueId\":\"L3\",\"PlayerId\":\"me\",\"IsPremium\":false", server.Last);
            Assert.Contains("\"Stars\":{\"13\":3,\"12\":2}", server.Last);

            // A failed call changes nothing and raises no answer.
            Until(() => answers.Count == server.Bodies.Count);
            int count = answers.Count;
            server.Answer = body => (500, "boom");
            manager.GetPremiumLeaderboard();
            Until(() => Engine.Log.Contains("Error: Dalmelix tourney failed: HTTP/1.1 500"));
            // The "boom" body of a failed call must not reach the JSON parser.
            Assert.DoesNotContain(Errors(), e => e.Contains("Unexpected character"));
            Assert.Null(manager.LocalTourneyData.PremiumLeaderboard);
            Assert.Equal(count, answers.Count);

            // A refresh whose call fails ends, so a later one can start.
            EnableTourney(true);
            manager.RefreshTourney();
            // Two failure logs: one from the premium call and one from the refresh.
            Until(() => Engine.Log.Count(l => l.StartsWith("Error: Dalmelix tourney failed")) == 2);
            Assert.False(manager.IsRefreshing);
        }
        finally
        {
            EnableTourney(false);
            DalmelixTourneyManager.OnTourneyResponse -= onAnswer;
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LastSeasonsRanksPickThePrizeWhoseRankRangeHoldsThem(bool seasonOn)
    {
        // Dalmelix is run for a moment so it is started and gives the UserId used as the player's
        // id on the boards.
        WelrinorSingleton<Dalmelix>.Instance.enabled = true;
        Run(0.05f);
        string me = WelrinorSingleton<Dalmelix>.Instance.UserId;
        var last = new LocalTourneyData
        {
            OnGoingTourneyLeagueId = "L1",
            OnGoingTourney = new ActiveTourneyInfo { TourneyId = "T0", EndDate = DateTime.UtcNow.AddDays(-1) }
        };
        // League ranks 1-3 earn 50 and 4-6 earn 10; global ranks 1-2 earn 90; premium rank 1 earns
        // 70.
        last.OnGoingTourney.TournamentData = new TournamentData { Reward = new Reward
        {
            League = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1, 2, 3 }, Coin = 50 }, new PrizePattern { RankRange = new List<int> { 4, 5, 6 }, Coin = 10 } },
            Global = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1, 2 }, Coin = 90 } },
            Premium = new List<PrizePattern> { new PrizePattern { RankRange = new List<int> { 1 }, Coin = 70 } }
        } };
        Directory.CreateDirectory(Application.persistentDataPath);
        // Initialize reads this file: the league-board request for T0 with L1 checked below proves
        // it.
        File.WriteAllText(Application.persistentDataPath + "/PreviousTourneyData", WelrinorJsonConvert.Serialize(last, string.Empty));

        using var server = new Server();
        using var infoSent = new ManualResetEventSlim();
        server.Answer = body =>
        {
            // Between seasons the next tourney has not started when the last season's boards come.
            if (body.Contains("OpGetTourneyInfo")) { infoSent.Set(); return (200, Info("T1", seasonOn ? -1 : 1)); }
            if (!body.Contains("\"T0\"")) return (200, "{}");
            // The last season's boards are answered after this season's info.
            infoSent.Wait(5000);
            Thread.Sleep(200);
            // Traced: in the league board me is fifth, inside 4-6, so coin 10; in the tourney
            // board me is second, inside 1-2, so 90; me is not in the premium board, so no premium
            // prize.
            return (200, "{\"lbLeague\":" + Board("T0", "a", "b", "c", "d", me) + ",\"lbTourney\":" + Board("T0", "a", me)
                         + ",\"lbPremium\":" + Board("T0", "a", "b") + ",\"lbCountry\":" + Board("T0", "x", "y", me) + "}");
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
            Until(() => rewards == 1);
            Assert.Contains(server.Bodies, b => b.Contains("\"OpGetLeagueLb\":{\"TourneyId\":\"T0\",\"LeagueId\":\"L1\"}"));
            PlayerReward reward = manager.LocalTourneyData.PreviousTourneyPlayerReward;
            Assert.Equal((5, 10), (reward.League.Rank, reward.League.Coin));
            Assert.Equal((2, 90), (reward.Global.Rank, reward.Global.Coin));
            Assert.Null(reward.Premium);
            Assert.True(manager.IsRewardAvailable());
            // The last season's country board leaves its global one as it came.
            Assert.Equal(new[] { "a", me }, manager.LocalTourneyData.LastSeason.GloblaLeaderboard.Select(t => t.PlayerId));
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

        // The two empty arguments are what the check on advId below expects to be left out of the
        // JSON.
        var request = new ValidateRequestGoogle("t1", "data", "sig", "GemSmall", "Small", 0.99, "USD", "", "");
        request.Set("t1", "GemSmall", "Small", 0.99, "USD", 5, 10);
        string json = request.ToJson();
        Assert.Contains("\"gameId\":\"welrinor\"", json);
        Assert.Contains("\"maxDays\":1", json);
        Assert.Contains("\"purchaseData\":\"data\"", json);
        Assert.DoesNotContain("advId", json);

        // Reset empties the shared settings; the id and key are set back so later tests read them
        // as before.
        DalmelixAPISetting.resetSettings();
        Assert.Equal("", DalmelixAPISetting.getGameId());
        DalmelixAPISetting.Instance.SetGameId("welrinor");
        DalmelixAPISetting.Instance.SetAPIKey("local");
    }

    static DalmelixTourneyManager StubTourney()
    {
        var manager = DalmelixTourneyManager.Instance;
        manager.Initialize();
        // One chained assignment sets all four flags true before the stub data is loaded.
        manager.TestFromStub = manager.IsTourneyEnable = manager.IsTourneyUIEnable = manager.IsTourneyUnlocked = true;
        manager.GetAvailableTourney();
        return manager;
    }

    /// <summary>
    /// Puts a new "list" object between item and its parent, so the popup's rows can be counted
    /// under it apart from other objects.
    /// </summary>
    static Transform List(Component item)
    {
        Transform list = new GameObject("list").transform;
        list.SetParent(item.transform.parent);
        item.transform.SetParent(list);
        return list;
    }

    /// <summary>
    /// The reference item is itself under the list, so it is left out of the count.
    /// </summary>
    static TourneyItemView[] Rows(Transform list, TourneyItemView reference) =>
        list.GetComponentsInChildren<TourneyItemView>().Where(r => r != reference).ToArray();

    static TourneyPopup Popup(out Transform globalList)
    {
        // The boot object holds the sounds; it is not started here.
        Build<BaseManager>(false);
        Transform list = null;
        TourneyPopup popup = Screen<TourneyPopup>(p =>
        {
            p.TourneyUITransitions.gameObject.AddComponent<AudioSource>();
            p.TourneyUITransitions.TourneyPopup = p;
            // Three red avatars with ids 0-2, their sprites named avatar0 to avatar2, which the
            // avatar test checks by name.
            p.PlayerAvtaarPopup.PlayerProfileAvtaars = Enumerable.Range(0, 3)
                .Select(i => new ProfileChangeView.Avtaar { Id = i, Sprite = new Sprite { name = "avatar" + i }, Color = Color.red }).ToList();
            p.PlayerAvtaarPopup.AvtaarSelectionPopup.AddComponent<PlaneTweener>();
            p.TourneyInfoUI.AddComponent<PlaneTweener>();
            // The info panel starts hidden so opening it can be seen.
            p.TourneyInfoUI.SetActive(false);
            list = List(p.GlobalItemReference);
            List(p.LeagueItemReference);
        });
        globalList = list;
        return popup;
    }

    [Fact]
    public void TourneyButtonOpensThePopupWhichDrawsTheBoardsAndPinsThePlayersLeagueRow()
    {
        var manager = StubTourney();
        TourneyPopup popup = Popup(out Transform globalList);
        // The button's TourneyPopup field is set to the built popup; Fill then leaves that field
        // as it is.
        var button = Screen<TourneyButton>(("TourneyPopup", popup));
        Run(0.05f);
        Assert.True(button.gameObject.activeSelf);

        button.Open();
        Assert.Equal(1f, Alpha(popup));
        Assert.Contains(SA.Analytics.Google.Client.Hits, h => h.StartsWith("event Button/MapButtonClicked/Tourney/"));
        TourneyItemView[] rows = Rows(globalList, popup.GlobalItemReference);
        // 16 rows, one per entry of the stub's global board.
        Assert.Equal(16, rows.Length);
        Assert.True(rows[0].Medal.gameObject.activeSelf);
        Assert.Equal("GoldMedal", rows[0].Medal.sprite.name);
        Assert.Equal(("TestUser01", 1f), (rows[0].Name.Get(), rows[0].BGImage.color.a));
        // The first row's background is opaque and the fourth's is a quarter alpha.
        Assert.Equal(("4", 0.25f), (rows[3].Rank.Get(), rows[3].BGImage.color.a));
        Assert.False(popup.RegisterForTourneyPopup.activeSelf);
        // The player leads the league: the pinned row shows rank 1.
        Assert.Equal(("1", "TestUser01"), (popup.ClampedItem.Rank.Get(), popup.ClampedItem.Name.Get()));

        // Without the network the button says so instead.
        Application.internetReachability = NetworkReachability.NotReachable;
        Run(0.05f);
        popup.Hide();
        button.Open();
        Assert.True(button.NoNetworkPopup.activeSelf);
        Assert.Equal(0f, Alpha(popup));

        // With the UI flag off, the status check hides the button.
        manager.IsTourneyUIEnable = false;
        button.CheckTourneyStatus();
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void PopupTabsAndSwipesShowTheirBoardTheInfoPanelOpensAndTheAvatarIsPicked()
    {
        var manager = StubTourney();
        TourneyPopup popup = Popup(out _);
        Run(0.05f);
        popup.OnGlobalButtonClick();
        Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_GLOBAL), popup.TourneyHeader.Get());
        Assert.Equal("SquarePressed", popup.TourneyUITransitions.GlobalButton.sprite.name);
        Assert.False(popup.ClampedItem.gameObject.activeSelf);
        popup.OnPremiumButtonClick();
        Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURYEY_VIP), popup.TourneyHeader.Get());

        // A swipe to the left from the premium tab shows last season, which has no data yet.
        foreach (var (phase, x) in new[] { (TouchPhase.Began, 500f), (TouchPhase.Moved, 100f), (TouchPhase.Ended, 100f) })
        {
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, 0) } };
            Run(0.02f);
        }
        // Clearing the touches keeps later frames from seeing the swipe again.
        Input.touches = new Touch[0];
        Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_LAST_SEASON), popup.TourneyHeader.Get());
        Assert.True(popup.NoLastSeasonDataPopup.activeSelf);

        popup.OnInfoClick();
        Assert.True(popup.TourneyInfoUI.activeSelf);
        popup.OnInfoClose();
        // Closing is not instant; 0.4 s of frames lets the panel finish hiding.
        Run(0.4f);
        Assert.False(popup.TourneyInfoUI.activeSelf);

        ProfileChangeView profile = popup.PlayerAvtaarPopup;
        Assert.Equal(3, profile.AvtaarViewList.Count);
        // The popup is hidden first so the pick is seen to open it again.
        popup.Hide();
        profile.OnAvtaarClick(profile.AvtaarViewList[2]);
        Assert.True(manager.LocalTourneyData.IsProfileIdUpdated);
        Assert.Equal(("avatar2", "avatar2"), (profile.DPBottomHUDImage.sprite.name, profile.PlayerProfileImage.sprite.name));
        // The first pick opens the tourney popup again.
        Assert.Equal(1f, Alpha(popup));
        Assert.True(profile.AvtaarViewList[2].Selection.activeSelf);
    }

    [Fact]
    public void NameEntryTakesAValidNameRefusesBadOnesAndGivesARandomOne()
    {
        DalmelixTourneyManager.Instance.Initialize();
        var view = Screen<NameChangeView>();
        Run(0.02f);
        view.Show();
        // Show fills in a random name of 1 to 8 characters.
        Assert.InRange(view.InputField.text.Length, 1, 8);
        // Returns the error shown for name, or null when none shows.
        string Try(string name)
        {
            view.InputField.text = name;
            view.OnConfirmClick();
            return view.ErrorText.gameObject.activeSelf ? view.ErrorText.Get() : null;
        }
        string profane = TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_PROFANE);
        // Empty and spaced names both give the profane error; nine characters give the length
        // error; "mycrap" names the word it found after the error.
        Assert.Equal(profane, Try(""));
        Assert.Equal(profane, Try("ab cd"));
        Assert.Equal(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_ERROR_LENGTH), Try("abcdefghi"));
        Assert.Equal(profane + " \"crap\"", Try("mycrap"));
        Assert.Null(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);

        view.OnRefreshNameClick();
        Assert.False(view.ErrorText.gameObject.activeSelf);
        Assert.NotEqual("mycrap", view.InputField.text);
        // Eight characters is the most the length check takes.
        Assert.Null(Try("abcdefgh"));
        Assert.Equal("abcdefgh", DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
        // An accepted name hides the view and opens the avatar popup.
        Assert.Equal(0f, Alpha(view));
        Assert.True(view.AvtaarPopup.activeSelf);
    }

    [Fact]
    public void WelcomeChecksTheTourneyThenSwapsToNameEntry()
    {
        DalmelixTourneyManager.Instance.Initialize();
        var welcome = Screen<TourneyWelcomPopupView>();
        Run(0.02f);
        welcome.OnEnterClick();
        Assert.False(welcome.TourneyButton.gameObject.activeSelf);
        Assert.Equal((1f, 0f), (Alpha(welcome.NameChangePopup), Alpha(welcome)));
    }

    [Fact]
    public void RewardPopupShowsLastTourneysRanksAndItsChestsPayOut()
    {
        var manager = StubTourney();
        var popup = Screen<TourneyRewardPopupView>();
        Run(0.02f);
        popup.Show();
        // The names are those Fill gave the chest assets, showing which chest each view picked.
        Assert.Equal(("goldChestData", "broneChestData"), (popup.LeagueRewardView.skeletonGraphic.skeletonDataAsset.name, popup.GlobalRewardView.skeletonGraphic.skeletonDataAsset.name));
        Assert.Equal(new[] { "1", "3", "13", "100+" }, new[] { popup.LeagueRank, popup.GlobalRank, popup.PremiumRank, popup.CountryRank }.Select(t => t.Get()));
        // The league prizes add up to 35, the last being 30 gems.
        Assert.Equal(35, popup.LeagueRewardView.Reward.Sum(g => g.quantity));
        Assert.Equal((GiftManager.GiftType.GEMS, 30), (popup.LeagueRewardView.Reward.Last().type, popup.LeagueRewardView.Reward.Last().quantity));

        popup.LeagueRewardView.OnClick();
        Assert.Equal("Claimed", popup.LeagueRewardView.skeletonGraphic.AnimationState.GetCurrent(0).animation.name);
        // The gems arrive after the Claimed animation's frames, not at the click.
        Run(0.3f);
        Assert.Equal(30, ItemManager.Gems);
        Assert.True(popup.GetComponentInChildren<TourneyRewardPopupView>() == popup);
        // Collect All gives the rest: 30 more gems, and 10 bombs and colorful gifts together.
        popup.GiveRewards();
        Assert.Equal(60, ItemManager.Gems);
        Assert.Equal(10, new[] { "BOMB", "COLORFUL" }.Sum(t => PlayerPrefs.GetInt("Gift." + t)));
        Assert.Equal(0f, Alpha(popup));
        Assert.True(manager.LocalTourneyData.IsPreviousRewardCollected);

        // With no chest to give, Collect All still closes the popup.
        manager.LocalTourneyData.PreviousTourneyPlayerReward = new PlayerReward();
        popup.Show();
        Assert.Equal(1f, Alpha(popup));
        popup.GiveRewards();
        Assert.Equal(0f, Alpha(popup));
    }

    [Fact]
    public void TimerCountsDownAndRefreshesTheTourneyWhenTimeIsUp()
    {
        var manager = StubTourney();
        var timer = Screen<TourneyTimer>();
        Run(0.05f);
        // The text is hours, minutes and seconds, with minutes 00 or 01 allowed.
        Assert.Matches("00:0[01]:[0-9][0-9]", timer.NormalTimerTimerText.Get());
        // Setting the timer event to zero length from now makes it run out within the next second
        // of frames.
        WelrinorEventManager.Instance.ResetEventTo("DalmelixTourneyManager.TIMER_EVENT_TOURNEY", 0, DateTime.UtcNow);
        Run(1.1f);
        Assert.True(timer.LoadingPanel.activeSelf);
        Assert.True(manager.IsRefreshing);
        // The refresh moved the T1 data to the previous copy.
        Assert.Equal("T1", manager.PreviousLocalTourneyData.OnGoingTourney.TourneyId);
    }

    [Fact]
    public void SmallTourneyPartsShowTheirPanelRowPhotoAchievementsAndTrophies()
    {
        var manager = StubTourney();
        var toggle = Screen<TourneyToggle>();
        Run(0.02f);
        Assert.Equal((true, false), (toggle.PanelWithTourney.activeSelf, toggle.PanelWithOutTourney.activeSelf));

        // The pinned row shows while the player's row lies below the visible rows.
        var clamp = Screen<ScrollRectClamp>(c => c.ScrollViewPort.sizeDelta = new Vector2(100, 500));
        clamp.Rank = 20;
        Run(0.02f);
        Assert.True(clamp.ClampedButton.activeSelf);
        // Scrolling the content 1600 up brings that row into view, so the pinned button hides.
        clamp.Content.anchoredPosition = new Vector2(0, 1600);
        Run(0.02f);
        Assert.False(clamp.ClampedButton.activeSelf);

        var border = Child<RectTransform>(clamp, "border").gameObject.AddComponent<SetBorder>();
        // borderFB is set to -4 and borderCtrl to the border made above.
        var photo = Screen<MyPhotoImage>(p => p.gameObject.AddComponent<Image>(), ("borderFB", -4f), ("borderCtrl", border));
        Assert.Null(photo.GetComponent<Image>().overrideSprite);
        // Without a photo the border is -10 on each side; with one it takes borderFB, -4.
        Assert.Equal(new Vector2(-10, -10), border.GetComponent<RectTransform>().sizeDelta);
        DalmelixLBCanvas.Instance.MyPhoto = new Texture2D(64, 64);
        photo.gameObject.SetActive(false);
        // Toggling the object reruns its enable code, which picks up the new photo.
        photo.gameObject.SetActive(true);
        Assert.Equal(64, photo.GetComponent<Image>().overrideSprite.texture.width);
        Assert.Equal(new Vector2(-4, -4), border.GetComponent<RectTransform>().sizeDelta);

        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
        manager.LocalTourneyData.BestLeagueRank = 2;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong(TrackAchievements.HIGH_KEY_COUNT_PP_RANK, 1);
        Build<TrackAchievements>();
        Run(0.02f);
        // 27 is the length of "Log: Achievement unlocked: ", so only the achievement names remain.
        Assert.Equal(new[] { "SilverLine", "KeyMaster" }, Engine.Log.Where(l => l.StartsWith("Log: Achievement unlocked: ")).Select(l => l.Substring(27)));
    }

    [Fact]
    public void ConsoleAndTestHarnessSendTheirRequestsAndTheConsoleShowsTheAnswer()
    {
        using var server = new Server();
        server.Answer = body => (200, "{\"mySignup\":{\"LeagueId\":\"L7\"}}");
        DalmelixAPISetting.Instance.endpoint = server.Url;
        var manager = DalmelixTourneyManager.Instance;
        manager.Initialize();
        manager.IsTourneyEnable = true;
        var console = Screen<TourneyConsole>();
        console.TourneyId.text = "T5";
        console.PlayerId.text = "p9";
        console.GetLeague();
        // The console's output changes from empty once the answer arrives.
        Until(() => console.OutputText.text != "");
        Assert.Contains("\"OpGetTourneySignup\":{\"TourneyId\":\"T5\",\"PlayerId\":\"p9\"}", server.Last);
        Assert.Contains("\"LeagueId\":\"L7\"", console.OutputText.text);

        // The harness's fields are set directly: info and global board requests for T5, and an HSV
        // value of hue 120.
        var harness = Screen<TestTourney>(("GetTourneyInfo", true), ("GlobalLeaderboard", true), ("TourneyId", "T5"), ("HSV", new Vector3(120, 1, 1)));
        harness.SendTourneyRequest();
        Until(() => server.Bodies.Count == 2);
        // Both operations go out together in one request body.
        Assert.Contains("\"OpGetTourneyInfo\":{\"Active\":true},\"OpGetTourneyLb\":{\"TourneyId\":\"T5\"}", server.Last);
        harness.CovertToColor();
        // HSV (120, 1, 1) is pure green: hue 120 at full saturation and value gives red 0, green
        // 1, blue 0.
        Assert.Equal(new Color(0, 1, 0, 1), harness.TestImage.color);
    }

    [Fact]
    public void TrophiesForNewStarsFlyFromTheLevelButtonToTheTourneyButton()
    {
        Build<SpriteLoader>(("emptyStar", new Sprite()), ("fillStar", new Sprite()), ("TourneyStar", new Sprite()));
        var stars = Build<LevelStars>(false);
        // Three star slots, each with a star image inside.
        Image[] slots = Enumerable.Range(0, 3).Select(i => Child<Image>(stars, "slot")).ToArray();
        foreach (Image slot in slots) Child<Image>(slot, "star");
        // The slots go into the private field "stars".
        Set(stars, "stars", slots);
        var map = Build<MapWorldManager>(false);
        var world = Child<MapWorld>(map, "world");
        var button = Child<SelectLevel>(world, "button");
        button.StarContainer = stars;
        (world.minLevel, world.maxLevel, world.levels) = (1, 20, new[] { button });
        stars.gameObject.SetActive(true);
        map.gameObject.SetActive(true);
        button.SetLevel(5);

        // Level 5 gets a score of 3750, with level 5 both played and queued, with one star queued.
        LevelPlayerPrefs.SetScore(5, 3750);
        foreach (var (key, value) in new[] { ("PlayedLevel", 5), ("QueuedLevel", 5), ("QueuedLevelstars", 1) }) PlayerPrefs.SetInt(key, value);
        LevelSelectController.NewUnlockedLevel = 0;
        LevelSelectController.LastVisit = 6;
        // The trophy template the mover spawns; its sound is what the test finds playing in the
        // slots.
        var trophy = new GameObject("trophy", typeof(RectTransform), typeof(AudioSource));
        trophy.GetComponent<AudioSource>().clip = new AudioClip();
        Transform destination = new GameObject("tourney button").transform;
        destination.position = new Vector3(0, 10, 0);
        var mover = Build<MoveMeToTourney>(false, ("Destination", destination), ("ToSpawn", trophy), ("Vfx", new GameObject("vfx")));
        mover.gameObject.AddComponent<RectTransform>();
        mover.gameObject.SetActive(true);

        Run(0.1f);
        // The first flying trophy is spawned under the second slot.
        AudioSource first = slots[1].GetComponentInChildren<AudioSource>();
        Assert.True(first.gameObject.activeSelf);
        Assert.True(first.isPlaying);
        // Two trophies are spawned in all.
        Assert.Equal(2, slots.Sum(s => s.GetComponentsInChildren<AudioSource>(true).Length));
        // The first lands after 1.2 s of flight: its effect shows on the tourney button.
        Run(1.2f);
        // The one effect left is at the tourney button's position.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SelfDestroy>());
        Assert.Equal(destination.position, UnityEngine.Object.FindObjectOfType<SelfDestroy>().transform.position);
        Run(1.2f);
        // By 2.4 s both trophies have landed and every effect and trophy is gone.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<SelfDestroy>());
        Assert.Empty(slots.SelectMany(s => s.GetComponentsInChildren<AudioSource>(true)));
        // Then the level the player came back from is queued with its stars.
        Assert.Equal((6, 0, -1), (PlayerPrefs.GetInt("QueuedLevel"), PlayerPrefs.GetInt("QueuedLevelstars"), PlayerPrefs.GetInt("PlayedLevel")));
        // LastVisit is static, so it is set back for later tests.
        LevelSelectController.LastVisit = 0;
    }
}
