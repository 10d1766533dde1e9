/*
 * Exercises the coin, gem, ad, reward and menu flows through shared singletons such as
 * CoinManager, ItemManager, AdvManager, AppInstallChecker and ConfigDownloader, so values set
 * earlier in a test show up in later assertions. GoogleMobileAd.FillRewardedVideo makes one
 * rewarded ad ready. Small helpers build a text label, an inactive component, a shop popup
 * registered with PopupCanvas and the full lost-level continue offer. Buttons are driven by
 * invoking their onClick directly, and each test then advances simulated time with Run and checks
 * balances, active state, labels and Engine.Log lines.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class EconomyTests : EngineTest
{
    static WelrinorText Label() => new GameObject("label").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<WelrinorText>();

    /// <summary>
    /// Returns the component on an inactive object, so its fields can be set before its first
    /// enable.
    /// </summary>
    static T Inactive<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Invokes the Button's onClick listeners directly, without going through pointer events.
    /// </summary>
    static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The shop tweener starts inactive and is the only popup handed to PopupCanvas here, so
    /// opening the diamond shop shows this object.
    /// </summary>
    static PlaneTweener ShopPopup()
    {
        var shop = Inactive<PlaneTweener>();
        Build<PopupCanvas>(("popups", new[] { shop }));
        return shop;
    }

    /// <summary>The lost-level offer as the game scene holds it: the panel is its own tweener.</summary>
    static ContinueUI BuildContinue(out GameplayController game, out CountdownTimer timer, out GameObject video, out WelrinorText cost)
    {
        // Sets the current level before the offer is built; the video test later moves it across
        // the level gate.
        GlobalData.SetCurrentLevel(1);
        Build<BaseManager>(false);
        Build<WelrinorToast>(("text", Label()));
        timer = Inactive<CountdownTimer>();
        timer.timeText = new GameObject("time").AddComponent<TextMeshProUGUI>();
        video = Inactive<TweenMe>().gameObject;
        cost = Label();
        var ui = Build<ContinueUI>(false, ("timer", timer), ("costText", cost), ("title", Label()), ("description", Label()),
            ("audioSource", new GameObject("audio").AddComponent<WelrinorAudioSource>()), ("rewardedAd", video),
            ("videoBubbleText", Label()), ("coinBubbleText", Label()));
        Set(ui, "myTweener", ui.gameObject.AddComponent<PlaneTweener>());
        // The game reaches the offer through its continueUI field, and 0.05 s of frames lets every
        // built object run before the test acts.
        game = Build<GameplayController>(("continueUI", ui));
        Run(0.05f);
        return ui;
    }

    [Fact]
    public void ContinueOfferTakesGemsForNineBallsOrOpensTheShopAndEndsTheGameWhenTimeRunsOut()
    {
        PlaneTweener shop = ShopPopup();
        var ui = BuildContinue(out var game, out var timer, out var video, out var cost);

        // Opening the offer starts an 8-second countdown and shows a price of 50 gems, with no
        // video button while no ad is ready.
        ui.ShowUI(true);
        Run(0.5f);
        Assert.True(ui.gameObject.activeSelf);
        Assert.True(timer.gameObject.activeSelf);
        Assert.Equal("8", timer.timeText.text);
        Assert.Equal("50", cost.Get());
        Assert.False(video.activeSelf);

        // With no gems, the continue press opens the shop and adds no balls, and the game is not
        // ended even after 10 s, past the 8 s countdown.
        ui.ContinuePressed();
        Assert.True(shop.gameObject.activeSelf);
        Assert.Equal(0, game.ballsLeft);
        Run(10f);
        Assert.False(game.isGameOver);

        // Once 100 is added, the press spends 50 gems, gives 9 balls, closes the panel and logs
        // the continue.
        CoinManager.Instance.Add(100);
        ui.ContinuePressed();
        Assert.Equal(50, ItemManager.Gems);
        Assert.Equal(9, game.ballsLeft);
        Assert.False(ui.gameObject.activeSelf);
        Assert.Contains(Engine.Log, l => l.Contains("Game continued with 9 balls"));

        // The next offer in the same level costs the next tier, and running out of time ends it.
        ui.ShowUI(true);
        Assert.Equal("60", cost.Get());
        // 9.5 s covers the 8 s countdown: the timer hides, the game ends and no gems are spent.
        Run(9.5f);
        Assert.False(timer.gameObject.activeSelf);
        Assert.True(game.isGameOver);
        Assert.Equal(50, ItemManager.Gems);

        // An ad that loads after the offer was declined does not bring the panel back.
        GoogleMobileAd.FillRewardedVideo();
        Run(0.5f);
        Assert.False(ui.gameObject.activeSelf);
        // A zero x scale shows the panel is left in its closed tween state.
        Assert.Equal(0f, ui.transform.localScale.x);
    }

    [Fact]
    public void VideoContinueNeedsAWatchedAdAndTheLevelGate()
    {
        var ui = BuildContinue(out var game, out _, out var video, out _);
        // Level 20 gets a video button here and level 5 does not.
        GlobalData.SetCurrentLevel(20);
        ui.ShowUI(true);
        Run(0.5f);
        Assert.False(video.activeSelf);

        // An ad that loads late brings the video button onto the open offer.
        GoogleMobileAd.FillRewardedVideo();
        Run(0.5f);
        Assert.True(video.activeSelf);
        ui.ShowUI(false);

        // Below the level gate no video is offered.
        GlobalData.SetCurrentLevel(5);
        ui.ShowUI(true);
        Run(0.5f);
        Assert.False(video.activeSelf);
        ui.ShowUI(false);

        // Watching gives 2 to 4 balls, once; the ad's closing does not reopen the offer.
        GlobalData.SetCurrentLevel(20);
        ui.ShowUI(true);
        Run(0.5f);
        ui.RewardedVideoPressed();
        Run(0.5f);
        // The reward is a random count of 2 to 4 balls.
        Assert.InRange(game.ballsLeft, 2, 4);
        Assert.False(ui.gameObject.activeSelf);

        // Even with a fresh ad ready, the same level offers no second video continue until
        // LevelStarted resets it.
        GoogleMobileAd.FillRewardedVideo();
        ui.ShowUI(true);
        Run(0.5f);
        Assert.False(video.activeSelf);
        ui.ShowUI(false);

        // The next level offers its own video continue.
        ui.LevelStarted();
        ui.ShowUI(true);
        Run(0.5f);
        Assert.True(video.activeSelf);
    }

    [Fact]
    public void RewardedVideoWithoutAReadyAdGivesNothing()
    {
        int rewarded = 0;
        // With no ad ready, the reward callback does not run and HasRewardedVideo(true) reports
        // none.
        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() => rewarded++);
        Assert.False(WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo(true));
        GoogleMobileAd.FillRewardedVideo();
        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() => rewarded++);
        // One filled ad pays out once: the second call finds no ad, so rewarded ends at 1.
        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() => rewarded++);
        Assert.Equal(1, rewarded);
    }

    [Fact]
    public void CoinsFlyToTheCounterWhichCountsUpToTheNewBalance()
    {
        // While in flight, copies of this prefab are found under the counter.
        var prefab = new GameObject("coin").AddComponent<CoinsUI>();
        var counter = new GameObject("counter").transform;
        counter.position = new Vector3(5, 5, 0);
        var backup = new GameObject("backup");
        // The backup target is inactive, and the flying coin is found under the counter moving
        // toward (5, 5, 0).
        backup.SetActive(false);
        var coins = Build<GlobalCoinsUI>(("coinsUIPrefab", prefab), ("finalPosition", counter),
            ("finalBackupPosition", backup.transform), ("defaultPosition", new GameObject("from").transform));
        var label = Label();
        var balance = Build<UpdateCoinsUI>(("uiText", label));
        Assert.Equal("0", label.Get());

        // Coins are credited only when the flight ends: none at 1.5 s, all 30 by 2.2 s, and the
        // flying coin is gone by 2.4 s.
        coins.AddCoins(Vector3.zero, 30);
        Run(1.5f);
        Assert.Equal(0, CoinManager.Instance.GetCoins());
        CoinsUI flying = counter.GetComponentInChildren<CoinsUI>();
        Assert.True(flying.transform.position.x > 1f);
        Run(0.7f);
        Assert.Equal(30, CoinManager.Instance.GetCoins());
        Run(0.2f);
        Assert.Null(counter.GetComponentInChildren<CoinsUI>());
        // The label then counts up, somewhere between 1 and 29 at 2.7 s and 30 by 3.5 s.
        Run(0.3f);
        Assert.InRange(int.Parse(label.Get()), 1, 29);
        Run(0.8f);
        Assert.Equal("30", label.Get());

        // Adding zero coins changes nothing and leaves exactly one error in the log.
        coins.AddCoins(Vector3.zero, 0);
        Run(3f);
        Assert.Equal(30, CoinManager.Instance.GetCoins());
        Assert.Single(Errors());

        var lifeCap = Inactive<TextMeshProUGUI>().gameObject.AddComponent<MaxLifeCounter>();
        lifeCap.gameObject.SetActive(true);
        // The max-life label shows 4 once enabled.
        Assert.Equal("4", lifeCap.Get());
    }

    [Fact]
    public void SaleTimeShowsTheLargestActiveSaleOrNothing()
    {
        // Sales is a shared static list, so it is cleared before this test's own entries go in.
        DailySale.Sales.Clear();
        DailySale.Sales.Add(new DailySale.SaleInfo { amount = 10, endTime = DateTime.UtcNow.AddHours(1) });
        DailySale.Sales.Add(new DailySale.SaleInfo { amount = 30, endTime = DateTime.UtcNow.AddHours(2) });
        // The 50 sale has already ended; of the two active ones the 30 sale, two hours out, is
        // shown as 01:59 and seconds.
        DailySale.Sales.Add(new DailySale.SaleInfo { amount = 50, endTime = DateTime.UtcNow.AddHours(-1) });
        var text = Inactive<TextMeshProUGUI>().gameObject.AddComponent<SaleRemainingTimeText>();
        text.gameObject.SetActive(true);
        Run(0.1f);
        Assert.StartsWith("01:59:", text.Get());

        DailySale.Sales.Clear();
        text.gameObject.SetActive(false);
        // Re-enabling after the list is cleared leaves the text empty.
        text.gameObject.SetActive(true);
        Run(0.1f);
        Assert.Equal(string.Empty, text.Get());
    }

    [Fact]
    public void AdOnlyObjectsStayWhileAdsShowAndGoWithoutAnUnlockedLevel()
    {
        var adOnly = Build<NoAdsObjectOnly>();
        Run(0.05f);
        Assert.True(adOnly != null);

        // With the max unlocked level at -1, a new NoAdsObjectOnly destroys its object, or only
        // disables it when disableOnly is set; == null uses Unity's check, which is true once the
        // object is destroyed.
        LevelPlayerPrefs.SetMaxUnlockedLevel(-1);
        var removed = Build<NoAdsObjectOnly>();
        Run(0.05f);
        Assert.True(removed == null);
        Assert.False(Build<NoAdsObjectOnly>(("disableOnly", true)).gameObject.activeSelf);
    }

    [Fact]
    public void SocialActionsGiveARewardToCollectIntoGemsOrLives()
    {
        var panel = Inactive<SocialRewardsUI>();
        Set(panel, "myTweener", panel.gameObject.AddComponent<PlaneTweener>());
        var action = new GameObject("follow", typeof(Button)).AddComponent<SocialRewardActionButton>();
        action.url = "https://social.invalid/follow";
        action.rewardText = Label();
        action.transform.SetParent(panel.transform);
        var collect = new GameObject("collect", typeof(Button)).AddComponent<CollectReward>();
        collect.transform.SetParent(panel.transform);
        panel.gameObject.SetActive(true);
        // Enabling the panel makes it hide itself until Show is called.
        Assert.False(panel.gameObject.activeSelf);
        int changed = 0;
        // RewardStatusChanged is a static callback, counted here across one collect.
        SocialRewardsUI.RewardStatusChanged = () => changed++;

        panel.Show(RewardType.GOLD);
        Run(0.5f);
        // A GOLD reward shows +5, and the collect button appears only after the action's click,
        // which opens the action's url.
        Assert.Equal("+5", action.rewardText.Get());
        Assert.False(collect.gameObject.activeSelf);
        Click(action);
        Assert.Contains(Engine.Log, l => l.EndsWith("OpenURL https://social.invalid/follow"));
        Assert.True(panel.IsCollectButtonActive(RewardType.GOLD));
        Click(collect);
        // Collecting pays 5 gems, hides the button, clears the pending reward and fires the
        // callback once.
        Assert.Equal(5, ItemManager.Gems);
        Assert.False(collect.gameObject.activeSelf);
        Assert.False(panel.IsRewardPending);
        Assert.Equal(1, changed);

        // A LIFE reward then pays 5 lives and leaves gems at 5.
        panel.Show(RewardType.LIFE);
        Run(0.6f);
        Click(action);
        Click(collect);
        Assert.Equal(5, ItemManager.Lives);
        Assert.Equal(5, ItemManager.Gems);
    }

    [Fact]
    public void CrossPromoShowsTheLeastSeenImageOpensTheStoreAndFreesTheTexture()
    {
        byte[] png = new byte[32];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
        png[19] = 200; png[23] = 100;
        // Two identical image files are written into dataPath and referenced by file URLs.
        Directory.CreateDirectory(dataPath);
        string a = Path.Combine(dataPath, "a.png"), b = Path.Combine(dataPath, "b.png");
        File.WriteAllBytes(a, png);
        File.WriteAllBytes(b, png);
        var app = new PromoApp { name = "Garden", description = "Grow it", package = "com.other.garden",
                                 interstitialUrls = new[] { "file://" + a, "file://" + b } };
        // Marking a as viewed makes b the least-seen image, so b is the one shown and its view
        // count becomes 1.
        WelrinorSingleton<AppInstallChecker>.Instance.Viewed("file://" + a);
        Build<WelrinorToast>(("text", Label()));

        var footer = Inactive<TweenMe>();
        var promo = Build<CrossPromoUI>(false, ("titleTxt", Label()), ("descriptionTxt", Label()), ("myPromoTxt", Label()),
            ("img", new GameObject("img").AddComponent<Image>()), ("footer", footer));
        promo.gameObject.AddComponent<PlaneTweener>();
        promo.gameObject.SetActive(true);
        // Enabling hides the promo panel until Show is called.
        Assert.False(promo.gameObject.activeSelf);

        promo.Show(app, false);
        Run(0.5f);
        Assert.Equal("Garden", promo.titleTxt.Get());
        Assert.Equal(200, promo.img.overrideSprite.texture.width);
        Assert.True(footer.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("AppInstallChecker.Views.file://" + b));

        // A click opens the store page for the app's package, with a referrer ending in this app's
        // identifier; with no network, the second click opens nothing.
        promo.Click();
        Assert.Contains(Engine.Log, l => l.Contains("OpenURL market://details?id=com.other.garden&referrer=") && l.EndsWith(Application.identifier));
        Application.internetReachability = NetworkReachability.NotReachable;
        int opened = Engine.Log.Count(l => l.Contains("OpenURL"));
        promo.Click();
        Assert.Equal(opened, Engine.Log.Count(l => l.Contains("OpenURL")));

        // Closing clears the override sprite, releasing the loaded texture, and hides the footer.
        promo.Close();
        Run(0.5f);
        Assert.Null(promo.img.overrideSprite);
        Assert.False(footer.gameObject.activeSelf);
    }

    [Fact]
    public void MenuButtonsOpenPopupsDialogsMenusAndSpawns()
    {
        PlaneTweener shop = ShopPopup();
        // A PopupTypeButton of type DIAMOND_SHOP opens the registered shop.
        Click(Build<PopupTypeButton>(("myType", PopupCanvas.PopupType.DIAMOND_SHOP)));
        Assert.True(shop.gameObject.activeSelf);

        Build<SpriteLoader>();
        var dialog = Build<WelrinorDialog>(false, ("titleText", Label()), ("messageText", Label()),
            ("icon", new GameObject("icon").AddComponent<Image>()), ("closeButton", new GameObject("close")),
            ("buttonTexts", new WelrinorText[0]));
        dialog.gameObject.AddComponent<TweenMe>();
        var comingSoon = Build<ComingSoonButton>();
        Click(comingSoon);
        Assert.False(dialog.gameObject.activeSelf);
        // Before the max unlocked level reaches 5000, the coming-soon button shows no dialog.
        // Afterwards it shows a thank-you with the time left until NewLevelsTime, which is 3 days
        // and 1.5 hours ahead, so it reads 3d 01h after 1 s.
        LevelPlayerPrefs.SetMaxUnlockedLevel(5000);
        WelrinorSingleton<ConfigDownloader>.Instance.config.setting.NewLevelsTime = DateTime.UtcNow.AddDays(3).AddHours(1.5);
        Run(1f);
        Click(comingSoon);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Thank you!", dialog.titleText.Get());
        Assert.EndsWith(" 3d 01h", dialog.messageText.Get());

        var menu = Build<MenuButtonsUI>(false, ("menu", new GameObject("menu").AddComponent<TweenMe>()));
        // Enabling the menu buttons keeps the menu hidden until Show is called.
        menu.gameObject.SetActive(true);
        Assert.False(menu.menu.gameObject.activeSelf);
        menu.Show();
        Assert.True(menu.menu.gameObject.activeSelf);
        menu.Close();
        Run(0.5f);
        Assert.False(menu.menu.gameObject.activeSelf);

        // A second click a second later reuses and re-enables the hidden instance instead of
        // spawning another.
        Engine.RegisterResource("UI/Shop", () => new GameObject("Shop"));
        var parent = new GameObject("parent").transform;
        var spawn = Build<SpawnResourceUI>(("parent", parent), ("resourcePath", "UI/Shop"));
        Click(spawn);
        parent.GetChild(0).gameObject.SetActive(false);
        Run(1f);
        Click(spawn);
        Assert.Equal(1, parent.childCount);
        Assert.True(parent.GetChild(0).gameObject.activeSelf);

        var target = Build<WelrinorButtonInteractable>();
        int fired = 0;
        target.AddOnClick(() => fired++);
        // With addDelay, the duplicate forwards its click after about half a second, and not at
        // all while the target is not interactable.
        var dup = Build<DuplicateButton>(("dupButton", target), ("addDelay", true));
        Click(dup);
        Assert.Equal(0, fired);
        Run(0.6f);
        Assert.Equal(1, fired);
        target.IsInteractable = false;
        Click(dup);
        Run(0.6f);
        Assert.Equal(1, fired);
    }
}
