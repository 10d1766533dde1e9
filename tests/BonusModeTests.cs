/*
 * Tests for the bonus-mode ticket and key economy, its pre-roll popup, the reminder toggles, the
 * star and theme button, the Crown Rush streak event and the spin-wheel button. Each test builds
 * its objects through Build, which takes pairs of a field name and the value to put there. Each
 * test then advances frame time with Run and wall-clock time with UnbiasedTime.Skip. The tests
 * assert on static counters such as NItemManager.Ticket and on which objects are active.
 * Persistence is checked by calling Engine.Quit and Engine.Reset(dataPath), then initializing the
 * managers again.
 */
using System;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Welrinor.Notification;
using Notification.Ultils;
using Xunit;

public class BonusModeTests : EngineTest
{
    /// <summary>
    /// Each call makes a new GameObject carrying both text components, so no two fields ever share
    /// one label.
    /// </summary>
    static WelrinorText Label() => new GameObject("label").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<WelrinorText>();

    /// <summary>
    /// Runs the Button's onClick listeners directly; the component passed in needs a Button on the
    /// same GameObject.
    /// </summary>
    static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Gives every mover its own destination transform, named after it, so each flying object has
    /// somewhere to go.
    /// </summary>
    static MoveMeManipulated Mover(string name)
    {
        var mover = new GameObject(name).AddComponent<MoveMeManipulated>();
        mover.destination = new GameObject(name + " target").transform;
        return mover;
    }

    /// <summary>
    /// Keeps handles to the popup, the map button and the child objects the tests assert on, after
    /// BuildPreRoll has handed them to the components.
    /// </summary>
    class PreRoll
    {
        public NeverlandPreRollUI ui;
        public NeverlandButton button;
        public GameObject play, paid, notify, coins, video;
        public WelrinorButtonInteractable freeBoost;
        public WelrinorText price, timer, silver, gold;
        public PlaneTweener shop;
    }

    /// <summary>The map's bonus-mode button and its pre-roll popup, as the map scene holds them.</summary>
    static PreRoll BuildPreRoll()
    {
        // The "Game" scene must be registered so that starting or playing bonus mode can load it
        // and the tests can check the active scene name.
        Engine.RegisterScene("Boot", null);
        Engine.RegisterScene("Map", null);
        Engine.RegisterScene("Game", null);
        Build<WelrinorLoading>(false);
        // The shop starts inactive and is the only popup given to PopupCanvas, so the gem-purchase
        // test can see that paying without gems opened it.
        var shop = new GameObject("shop").AddComponent<PlaneTweener>();
        shop.gameObject.SetActive(false);
        Build<PopupCanvas>(("popups", new[] { shop }));
        // Initialize runs after the popup canvas exists; on fresh data it leaves one ticket, as
        // the first test asserts.
        NeverlandManager.Instance.Initialize();

        var p = new PreRoll { play = new GameObject("play"), paid = new GameObject("paid"), notify = new GameObject("notify"),
                              coins = new GameObject("coins", typeof(TweenMe)), video = new GameObject("video"),
                              price = Label(), timer = Label(), silver = Label(), gold = Label(), shop = shop,
                              freeBoost = new GameObject("free boost").AddComponent<WelrinorButtonInteractable>() };
        // Each call builds a separate bar with its own fill image, so the silver and gold bars
        // never share one.
        ProgressBar_Controller Bar() => Build<ProgressBar_Controller>(("fill", new GameObject("fill").AddComponent<Image>()));
        p.ui = Build<NeverlandPreRollUI>(false, ("coinUIObj", p.coins), ("rewardedVideoButton", p.video),
            ("closeButton", new GameObject("close").AddComponent<WelrinorButtonInteractable>()),
            ("highscoreTxt", Label()), ("highscoreObj", new GameObject("high")), ("notifyMeObj", p.notify),
            ("playBtnObj", p.play), ("paidBtnObj", p.paid), ("priceTxt", p.price), ("timerTxt", p.timer),
            ("silverKeyText", p.silver), ("goldKeyText", p.gold), ("silverKeyBar", Bar()), ("goldKeyBar", Bar()),
            ("silverKeyChest", new GameObject("silver").AddComponent<SkeletonGraphic>()),
            ("goldKeyChest", new GameObject("gold").AddComponent<SkeletonGraphic>()),
            ("ticketMoveMe", Mover("ticket")), ("silverKeyObj", Mover("silver key")), ("goldKeyObj", Mover("gold key")),
            ("keyStartPos", new GameObject("start").transform), ("silverKeyDest", new GameObject("silver bar").transform),
            ("goldKeyDest", new GameObject("gold bar").transform), ("movingObjParent", new GameObject("keys").transform),
            ("popupItemGroup", new GameObject("items").AddComponent<CanvasGroup>()), ("overlayBG", new GameObject("overlay")),
            ("freeBoostButton", p.freeBoost));
        // tweenMe is assigned after Build, using a tweener added to the popup's own GameObject.
        Set(p.ui, "tweenMe", p.ui.gameObject.AddComponent<PlaneTweener>());
        // The ticket canvas's sorting order is raised to 100 while the popup is open and returns
        // to 0 after it closes, as the pre-roll test checks.
        p.button = Build<NeverlandButton>(("preRollUI", p.ui), ("ticket", new GameObject("ticket")),
            ("ticketCanvas", new GameObject("ticket canvas").AddComponent<Canvas>()));
        return p;
    }

    [Fact]
    public void ATicketRefillsEverySixHoursAndIsKeptWithTheKeysAcrossARestart()
    {
        var p = BuildPreRoll();
        // On fresh data there is one ticket; starting bonus mode spends it and sets the current
        // level to 1000001.
        Assert.Equal(1, NItemManager.Ticket);
        NeverlandManager.Instance.StartNeverland(false);
        Assert.Equal(0, NItemManager.Ticket);
        Assert.Equal(1000001, GlobalData.GetCurrentLevel());
        // A short run lets the scene load finish before the active scene is checked.
        Run(0.1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The refill countdown starts just under six hours, so its text begins with "05:59:".
        Assert.StartsWith("05:59:", NeverlandManager.Instance.GetRemainingTimeString());

        // The clock is moved to two seconds short of six hours, leaving no ticket; three more
        // seconds put it one second past, and the ticket is back.
        UnbiasedTime.Skip(TimeSpan.FromHours(6) - TimeSpan.FromSeconds(2));
        Run(0.1f);
        Assert.Equal(0, NItemManager.Ticket);
        UnbiasedTime.Skip(TimeSpan.FromSeconds(3));
        Run(0.1f);
        Assert.Equal(1, NItemManager.Ticket);

        // The next refill is six hours on, not at once.
        NItemManager.Instance.SpendTicket(1);
        // A full second of run time shows that spending the refilled ticket restarts the six-hour
        // countdown instead of refilling at once.
        Run(1f);
        Assert.Equal(0, NItemManager.Ticket);
        Assert.StartsWith("05:59:", NeverlandManager.Instance.GetRemainingTimeString());

        // true adds silver keys and false adds gold; after the restart 3 silver keys remain, but
        // the 9 gold keys come back capped at NEVERLAND_KEY_TO_OPEN_GOLD.
        NItemManager.Instance.AddKeys(3, true);
        NItemManager.Instance.AddKeys(9, false);
        NItemManager.Instance.AddTicket();
        Engine.Quit();
        Engine.Reset(dataPath);
        // The statics are zeroed before Initialize, so the asserted values can only come from
        // saved data.
        NItemManager.Ticket = NItemManager.SilverKey = NItemManager.GoldKey = 0;
        NeverlandManager.Instance.Initialize();
        Assert.Equal(1, NItemManager.Ticket);
        Assert.Equal(3, NItemManager.SilverKey);
        Assert.Equal(AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, NItemManager.GoldKey);
    }

    [Fact]
    public void PreRollShowsTheTicketStateAndFliesTheRunsKeysThenPlaysOrCloses()
    {
        var p = BuildPreRoll();
        // Two silver keys are held and also marked as collected in the last run. The bar first
        // reads "0/20" and reaches "2/20" once the two-second key flight ends.
        NItemManager.Instance.AddKeys(2, true);
        NeverlandManager.Instance.SilverKeyCollected = 2;
        Click(p.button);
        Assert.True(p.ui.gameObject.activeSelf);
        Assert.True(p.play.activeSelf);
        Assert.False(p.paid.activeSelf);
        Assert.False(p.coins.activeSelf);
        Assert.Equal("0/20", p.silver.Get());
        Assert.Equal("0/4", p.gold.Get());
        Assert.Equal(100, p.button.ticketCanvas.sortingOrder);
        Run(2f);
        Assert.Equal("2/20", p.silver.Get());

        // Closing animates out, so the popup is inactive only after half a second.
        p.ui.ButtonEvent_Close();
        Run(0.5f);
        Assert.False(p.ui.gameObject.activeSelf);
        Assert.Equal(0, p.button.ticketCanvas.sortingOrder);

        // The extra wait lets the close finish before the popup is opened again.
        Run(0.5f);
        Click(p.button);
        // Playing keeps the ticket for the first 0.3 seconds and spends it by 0.8 seconds, when
        // the "Game" scene is active.
        p.ui.ButtonEvent_Play();
        Run(0.3f);
        Assert.Equal(1, NItemManager.Ticket);
        Run(0.5f);
        Assert.Equal(0, NItemManager.Ticket);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATicketIsBoughtWithGemsAtTheRisingPriceOrWithAWatchedAd()
    {
        var p = BuildPreRoll();
        // With no ticket, the popup shows the paid, notify and coin parts, a price of 10 and the
        // refill timer. The video button stays hidden because no rewarded ad is filled.
        NItemManager.Instance.SpendTicket(1);
        Click(p.button);
        Run(1.1f);
        Assert.True(p.paid.activeSelf);
        Assert.True(p.notify.activeSelf);
        Assert.True(p.coins.activeSelf);
        Assert.Equal("10", p.price.Get());
        Assert.StartsWith("05:59:", p.timer.Get());
        Assert.False(p.video.activeSelf);

        // With no gems, paying opens the shop and grants nothing; watching an ad with none loaded
        // also grants nothing.
        p.ui.ButtonEvent_PayCoin();
        Assert.True(p.shop.gameObject.activeSelf);
        Assert.Equal(0, NItemManager.Ticket);
        p.ui.ButtonEvent_WatchAd();
        Assert.Equal(0, NItemManager.Ticket);

        // Adding 30 through CoinManager raises ItemManager.Gems. Paying 10 leaves 20, gives a
        // ticket and raises the next price to 15.
        CoinManager.Instance.Add(30);
        p.ui.ButtonEvent_PayCoin();
        Assert.Equal(1, NItemManager.Ticket);
        Assert.Equal(20, ItemManager.Gems);
        Assert.True(p.play.activeSelf);
        Assert.Equal("15", p.price.Get());

        NItemManager.Instance.SpendTicket(1);
        // After a rewarded ad is filled, the popup is switched off and on so that it refreshes and
        // shows the video button; the price still reads 15.
        GoogleMobileAd.FillRewardedVideo();
        p.ui.gameObject.SetActive(false);
        p.ui.gameObject.SetActive(true);
        Assert.True(p.video.activeSelf);
        Assert.Equal("15", p.price.Get());
        p.ui.ButtonEvent_WatchAd();
        Assert.Equal(1, NItemManager.Ticket);
        Assert.True(p.play.activeSelf);
    }

    [Fact]
    public void FullKeyBarsOpenTheChestsAndAWatchedAdGivesAFreeBoostThenPlays()
    {
        var p = BuildPreRoll();
        // 25 silver keys pass the bar's 20 and 4 gold keys fill it, so both chests read "Open".
        NItemManager.Instance.AddKeys(25, true);
        NItemManager.Instance.AddKeys(4, false);
        NItemManager.Instance.SpendTicket(1);
        Click(p.button);
        Assert.Equal("Open", p.silver.Get());
        Assert.Equal("Open", p.gold.Get());
        // The silver chest gives between 5 and 10 gems and its bar reads "0/20" afterwards, even
        // though 25 keys were held; the gold chest gives a ticket.
        p.ui.ButtonEvent_SilverChest();
        Assert.InRange(ItemManager.Gems, 5, 10);
        Assert.Equal("0/20", p.silver.Get());
        p.ui.ButtonEvent_GoldChest();
        Assert.Equal(1, NItemManager.Ticket);
        Assert.Equal("0/4", p.gold.Get());

        // The boost dialog and an unlocked level of 20 are set up before the free boost is tested.
        Build<BoostDialogUI>(false, ("awardText", Label()));
        LevelPlayerPrefs.SetMaxUnlockedLevel(20);
        var freeBoost = p.freeBoost;
        Assert.False(freeBoost.gameObject.activeSelf);
        // The free-boost button shows only once a rewarded ad is filled. Clicking it hides the
        // button, grants bonus-mode boosts, and within a second spends the ticket and loads
        // "Game".
        GoogleMobileAd.FillRewardedVideo();
        Assert.True(freeBoost.gameObject.activeSelf);
        Click(freeBoost);
        Assert.False(freeBoost.gameObject.activeSelf);
        Assert.True(BoostManager.Instance.HaveNeverlandBoosts());
        Run(1f);
        Assert.Equal(0, NItemManager.Ticket);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ReminderTogglesFlipTheirSettingAndTheTicketReminderFollowsIt()
    {
        // Both toggles start showing the "on" sprite; one click each switches the sprite to "off"
        // and clears their settings.
        var on = new Sprite();
        var off = new Sprite();
        Assert.NotNull(WelrinorSetting.Instance.userSetting);
        var bonus = Build<NeverlandNotificationToggleButton>(("on", on), ("off", off), ("img", new GameObject("i").AddComponent<Image>()));
        var spin = Build<SpinWheelNotificationToggleButton>(("on", on), ("off", off), ("img", new GameObject("i").AddComponent<Image>()));
        Assert.Same(on, bonus.img.sprite);
        Click(bonus);
        Click(spin);
        Assert.Same(off, bonus.img.sprite);
        Assert.Same(off, spin.img.sprite);
        Assert.False(WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn);
        Assert.False(WelrinorSetting.Instance.userSetting.spinNotificationOn);
        // Pausing saves the settings to PlayerPrefs under "UserSetting" as JSON, where the cleared
        // flag appears as false.
        Engine.Pause(true);
        Assert.Contains("\"bonusLevelNotificationOn\":false", PlayerPrefs.GetString("UserSetting"));

        // The last ticket spent schedules the "ticket ready" reminder only while it is on.
        var device = WelrinorSingleton<WelrinorLocalNotificationManager>.Instance;
        Assert.NotNull(LocalNotifications.Instance);
        Assert.NotNull(WelrinorNotificationController.Instance);
        NeverlandManager.Instance.Initialize();
        NItemManager.Instance.SpendTicket(1);
        // With the bonus reminder off, spending the last ticket schedules nothing.
        Assert.Empty(device.scheduled);
        Run(0.5f);
        // Switching it back on, then adding and spending a ticket, schedules exactly one "Ticket
        // Ready!" reminder between 5.9 and 6 hours ahead.
        Click(bonus);
        Assert.Same(on, bonus.img.sprite);
        NItemManager.Instance.AddTicket();
        NItemManager.Instance.SpendTicket(1);
        var reminder = Assert.Single(device.scheduled).Value;
        Assert.Equal("Ticket Ready!", reminder.title);
        Assert.InRange((reminder.fireTime - UnbiasedTime.Instance.UtcNow()).TotalHours, 5.9, 6);

        // Adding a ticket clears the scheduled reminder.
        NItemManager.Instance.AddTicket();
        Assert.Empty(device.scheduled);
    }

    [Fact]
    public void StarButtonShowsTheStarTotalOrTheThemePickerInBonusMode()
    {
        var leaderboard = new GameObject("leaderboard").AddComponent<PlaneTweener>();
        leaderboard.gameObject.SetActive(false);
        Build<PopupCanvas>(("popups", new PlaneTweener[0]), ("dalmelixLeaderboardPlane", leaderboard));
        Build<SpriteLoader>();
        var dialog = Build<WelrinorDialog>(false, ("titleText", Label()), ("messageText", Label()),
            ("icon", new GameObject("icon").AddComponent<Image>()), ("closeButton", new GameObject("close")),
            ("buttonTexts", new WelrinorText[0]));
        dialog.gameObject.AddComponent<TweenMe>();
        var themes = Build<ThemeUI>(false);
        themes.myTweener = themes.gameObject.AddComponent<PlaneTweener>();
        // Level 1 has star thresholds of 10, 20 and 30, so a score of 25 earns 2 stars, which the
        // dialog shows as ">2/120<".
        GlobalData.LevelConfigDataMap[1] = new LevelConfigData { StarOneScore = 10, StarTwoScore = 20, StarThreeScore = 30 };
        LevelPlayerPrefs.SetScore(1, 25);
        LevelPlayerPrefs.SetMaxUnlockedLevel(21);
        GlobalData.SetCurrentLevel(1);

        var star = Build<StarThemeButton>();
        Click(star);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Earned Stars", dialog.titleText.Get());
        Assert.Contains(">2/120<", dialog.messageText.Get());
        Assert.True(leaderboard.gameObject.activeSelf);
        Assert.False(themes.gameObject.activeSelf);
        // Clicking with -1 closes the dialog; the leaderboard is hidden half a second later.
        dialog.ButtonClicked(-1);
        Run(0.5f);
        Assert.False(leaderboard.gameObject.activeSelf);

        // With a current level of 1000001, the same button opens the theme picker instead.
        GlobalData.SetCurrentLevel(1000001);
        Click(star);
        Assert.True(themes.gameObject.activeSelf);
        // GlobalData is static, so the level and config map are put back for later tests.
        GlobalData.SetCurrentLevel(1);
        GlobalData.LevelConfigDataMap.Clear();
    }

    static CrownRushUI BuildCrownRushUI(out Image[] levels, out Button[] boosts, out GameObject[] frames)
    {
        // Each selection image sits inside its own frame. The frames are returned in splash,
        // arrow, plus order, which matches the boost buttons.
        var made = new System.Collections.Generic.List<GameObject>();
        Image Slot(string name)
        {
            var frame = new GameObject(name + " frame");
            made.Add(frame);
            var image = new GameObject(name).AddComponent<Image>();
            image.transform.SetParent(frame.transform);
            return image;
        }
        levels = new Image[5];
        for (int i = 0; i < 5; i++) levels[i] = new GameObject("level " + (i + 1)).AddComponent<Image>();
        boosts = new[] { new GameObject("splash").AddComponent<Button>(), new GameObject("arrow").AddComponent<Button>(),
                         new GameObject("plus").AddComponent<Button>() };
        var ui = Build<CrownRushUI>(("CrownRushLevel", Label()), ("CrownRushIndicator", new GameObject("indicator")),
            ("PlayPopupStars", new GameObject("stars")), ("PlayPopupCrownRush", new GameObject("crowns")),
            ("SplashSelectionImage", Slot("splash")), ("ArrowSelectionImage", Slot("arrow")), ("PlusBubbleSelectionImage", Slot("plus")),
            ("SplashButton", boosts[0]), ("ArrowButton", boosts[1]), ("PlusBubbleButton", boosts[2]), ("Crown", new Sprite()),
            ("Level1", levels[0]), ("Level2", levels[1]), ("Level3", levels[2]), ("Level4", levels[3]), ("Level5", levels[4]));
        frames = made.ToArray();
        return ui;
    }

    [Fact]
    public void CrownRushRunsHalfAnHourWithAStreakOfUpToFiveLevelsShownByItsUIAndTimer()
    {
        // The event is switched off in this version; a caller switches it on.
        LevelPlayerPrefs.SetMaxUnlockedLevel(35);
        // The event is not live after Initialize. Setting it available and checking starts a
        // thirty-minute run, whose timer reads "00:29:5…" after 0.1 seconds.
        CrownRushManager.Instance.Initialize();
        Assert.False(CrownRushManager.Instance.IsCrownRushLive());
        CrownRushManager.Instance.IsCrownRushAvailable = true;
        CrownRushManager.Instance.CheckForCrownRush();
        var ui = BuildCrownRushUI(out var levels, out var boosts, out var frames);
        var timerText = Label();
        Build<CrownRushTimer>(("CrownRushTimerText", timerText), ("CrownRushUI", ui));
        Run(0.1f);
        Assert.True(ui.CrownRushIndicator.activeSelf);
        Assert.Equal("1", ui.CrownRushLevel.Get());
        Assert.StartsWith("00:29:5", timerText.Get());

        // Six level-ups stop at level 5, and level 5 has 5 boosts.
        for (int i = 0; i < 6; i++) CrownRushManager.Instance.CrownRushLevelUP();
        Assert.Equal(5, CrownRushManager.Instance.GetCurrentLevel());
        Assert.Equal(5, CrownRushManager.Instance.GetBoostForCurrentLevel().Count);
        // At level 5, opening the play popup makes all level images white and locks all three
        // boost buttons.
        ui.SetPlayPopup(true);
        Assert.All(levels, l => Assert.Equal(Color.white, l.color));
        Assert.All(boosts, b => Assert.False(b.interactable));
        // Accepting shows level "5" and hides the UI by setting its CanvasGroup alpha to 0.
        ui.OnAcceptClick();
        Assert.Equal("5", ui.CrownRushLevel.Get());
        Assert.Equal(0f, ui.GetComponent<CanvasGroup>().alpha);

        // A loss resets the streak; the streak is kept across a restart.
        CrownRushManager.Instance.CrownRushReset();
        // After the reset, one level-up gives level 2, which is what the restart brings back.
        CrownRushManager.Instance.CrownRushLevelUP();
        // The lower level crowns and locks only the plus-bubble slot; the event's end frees them all.
        ui.SetPlayPopup(true);
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(boosts, b => b.interactable));
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(frames, f => f.activeSelf));
        // Closing the play popup unlocks every boost button.
        ui.SetPlayPopup(false);
        Assert.All(boosts, b => Assert.True(b.interactable));
        Engine.Quit();
        Engine.Reset(dataPath);
        CrownRushManager.Instance.Initialize();
        Assert.Equal(2, CrownRushManager.Instance.GetCurrentLevel());
        Assert.True(CrownRushManager.Instance.IsCrownRushLive());
    }

    [Fact]
    public void CrownRushEventEdges()
    {
        LevelPlayerPrefs.SetMaxUnlockedLevel(35);
        CrownRushManager crown = CrownRushManager.Instance;
        crown.Initialize();
        crown.IsCrownRushAvailable = true;
        crown.CheckForCrownRush();
        // The end time is kept to show that the next run starts thirty minutes after this one
        // ends.
        DateTime end = crown.GetCrownRushEndTime();
        crown.CrownRushLevelUP();

        // One second past the thirty minutes, the event is over, its UI is hidden and the streak
        // falls back to level 1.
        UnbiasedTime.Skip(TimeSpan.FromMinutes(30) + TimeSpan.FromSeconds(1));
        crown.CheckForCrownRush();
        Assert.False(crown.IsCrownRushLive());
        Assert.False(crown.CanShowUI());
        Assert.Equal(1, crown.GetCurrentLevel());

        // Thirty minutes later the next run is live, and it ends exactly 60 minutes after the
        // first run's end.
        UnbiasedTime.Skip(TimeSpan.FromMinutes(30));
        crown.CheckForCrownRush();
        Assert.True(crown.IsCrownRushLive());
        Assert.Equal(end.AddMinutes(60), crown.GetCrownRushEndTime());

        // A whole missed cycle starts a new event at once.
        UnbiasedTime.Skip(TimeSpan.FromHours(2));
        crown.CheckForCrownRush();
        Assert.True(crown.IsCrownRushLive());
        // The new run's end lies between 29.9 and 30 minutes from now.
        Assert.InRange((crown.GetCrownRushEndTime() - UnbiasedTime.Instance.UtcNow()).TotalMinutes, 29.9, 30);
    }

    [Fact]
    public void SpinWheelButtonIsLockedBelowLevelFifteenGivesADailyFreeSpinAndOpensTheWheel()
    {
        // The registered resource builds the wheel that a click instantiates.
        Engine.RegisterResource("SpinWheelUI", () => new GameObject("wheel", typeof(SpinWheelUI)));
        var parent = new GameObject("map").transform;
        var rotating = new GameObject("icon").AddComponent<RotatingBackground>();
        var button = Build<SpinWheelButton>(("parent", parent), ("rotatingAnim", rotating),
            ("lockMaterial", new Material()), ("unlockMaterial", new Material()));
        // Below level 15 the button is disabled, the icon does not rotate and there are no spins.
        Assert.False(button.GetComponent<Button>().enabled);
        Assert.False(rotating.enabled);
        Assert.Equal(0, ItemManager.Spins);

        // Switching the object off and on makes the button check the unlocked level again. At
        // level 15 this enables it, grants one daily spin and starts the rotation.
        LevelPlayerPrefs.SetMaxUnlockedLevel(15);
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Assert.True(button.GetComponent<Button>().enabled);
        Assert.Equal(1, ItemManager.Spins);
        Assert.True(rotating.enabled);

        // Using the spin stops the rotation. 23 hours later no spin has been granted; after the
        // 24th hour one has.
        ItemManager.Instance.AddSpin(-1, true);
        Assert.False(rotating.enabled);
        UnbiasedTime.Skip(TimeSpan.FromHours(23));
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Assert.Equal(0, ItemManager.Spins);
        UnbiasedTime.Skip(TimeSpan.FromHours(1));
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        Assert.Equal(1, ItemManager.Spins);

        // A click adds the wheel under the parent. It is inactive at first and becomes active
        // within 0.3 seconds.
        Click(button);
        Assert.Equal(1, parent.childCount);
        Assert.False(parent.GetChild(0).gameObject.activeSelf);
        Run(0.3f);
        Assert.True(parent.GetChild(0).gameObject.activeSelf);
    }
}
