/*
 * Exercises the level map and the scenes around it. It covers MapWorld level numbering, lookup and
 * visibility; star slots and trophies; the camera indicator for an off-screen marker; saved
 * scores, stars and unlocks; menu and comic returns to the map; comic timing; scenery and saved
 * bird hits per scene; level themes and music; effects; the background animal walk; animal items;
 * the path particle emitter; AppConfig scaling and curves; and two editor tools that rewrite map
 * assets. Many objects are built inactive so fields can be set through Set before their enable
 * code runs. Restart saves PlayerPrefs before Engine.Reset so progress written in a test is read
 * back on the next start.
 */
using System.IO;
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class MapTests : EngineTest
{
    /// <summary>
    /// Makes a new GameObject with the given name under parent and adds T to it; lookups that
    /// search a parent's children or match child names depend on this parenting and naming.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static void Restart(string path)
    {
        // Without the save, values held only in memory would not reach the data path before the
        // engine reloads from it.
        PlayerPrefs.Save();
        Engine.Reset(path);
    }

    static (Image[] slots, LevelStars stars) StarSlots()
    {
        // Each sprite gets a distinct name, so the checks compare slot contents by sprite name.
        Build<SpriteLoader>(("emptyStar", new Sprite { name = "empty" }), ("fillStar", new Sprite { name = "fill" }),
                            ("TourneyStar", new Sprite { name = "tourney" }));
        // LevelStars stays inactive until its three slots and their hidden "star" children exist
        // and are assigned through the stars field.
        var stars = Build<LevelStars>(false);
        Image[] slots = Enumerable.Range(0, 3).Select(i => Child<Image>(stars, "slot" + i)).ToArray();
        foreach (Image slot in slots) Child<Image>(slot, "star").gameObject.SetActive(false);
        Set(stars, "stars", slots);
        stars.gameObject.SetActive(true);
        return (slots, stars);
    }

    /// <summary>
    /// Tweened positions land within float error of their targets, so a 1e-4 distance is used
    /// instead of exact equality.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);

    /// <summary>
    /// Reads the sprite of the slot's first child, the "star" image added by StarSlots.
    /// </summary>
    static Sprite Shown(Image slot) => slot.transform.GetChild(0).GetComponent<Image>().sprite;

    [Fact]
    public void MapWorldNumbersItsTwentyLevelsFindsAButtonAndShowsWhenWorthIt()
    {
        var world = Build<MapWorld>(false);
        var content = new GameObject("content");
        content.transform.SetParent(world.transform);
        // The world gets twenty level buttons, and its level range is derived from that count.
        SelectLevel[] buttons = Enumerable.Range(0, 20).Select(i => Child<SelectLevel>(content.transform, "button")).ToArray();
        GateItem gate = Child<GateItem>(world, "gate");
        world.content = content;
        world.levels = buttons;
        world.gameObject.SetActive(true);

        // For world id 3 and twenty buttons, the first level is (3 − 1) × 20 + 1 = 41 and the last
        // is 3 × 20 = 60; buttons are numbered in child order, and the gate takes id − 1.
        world.SetWorldId(3, new GameObject("map").transform);
        Assert.Equal((41, 60), (world.minLevel, world.maxLevel));
        Assert.Equal(new[] { 41, 60 }, new[] { buttons[0].ID, buttons[19].ID });
        Assert.Equal(2, gate.MyIndex);
        Assert.Equal(2 * 15.36004f, world.transform.localPosition.y, 3);
        // Level 45 is buttons[45 − 41]; level 61 lies past maxLevel, so the lookup gives null and
        // logs the world's name.
        Assert.Same(buttons[4], world.GetLevel(45));
        Assert.Null(world.GetLevel(61));
        Assert.Contains("Error: World_3 MapWorld: Cannot find level: 61", Engine.Log);

        // The last level of the world before the new one keeps this world worth showing.
        LevelSelectController.NewUnlockedLevel = 61;
        Assert.True(world.IsWorth());
        LevelSelectController.NewUnlockedLevel = 0;
        // With level 61 already the highest unlocked and no new unlock pending, world 3 is no
        // longer worth showing; creating UnlockManager does not change that. Once the highest
        // unlocked level is back inside the world, the world is worth showing again.
        LevelPlayerPrefs.SetMaxUnlockedLevel(61);
        Assert.False(world.IsWorth());
        Assert.NotNull(UnlockManager.Instance);
        Assert.False(world.IsWorth());
        LevelPlayerPrefs.SetMaxUnlockedLevel(60);
        Assert.True(world.IsWorth());

        // SetVisibility switches the content object, not the world itself.
        world.SetVisibility(false);
        Assert.False(content.activeSelf);
        world.SetVisibility(true);
        Assert.True(content.activeSelf);
    }

    [Fact]
    public void FirstWorldFindsAnUnnumberedButtonByItsNameAndNumbersItsButtonsWithStarsWhenShown()
    {
        var (slots, stars) = StarSlots();
        var world = Build<MapWorld>(false);
        // These buttons have no ID yet; their names start with their level numbers.
        SelectLevel first = Child<SelectLevel>(world, "1. Start");
        SelectLevel second = Child<SelectLevel>(world, "2. Next");
        first.StarContainer = stars;
        world.maxLevel = 2;
        world.gameObject.SetActive(true);
        // minLevel is set after activation, so the enable code runs with the default range.
        world.minLevel = 1;

        // The second button is still found by its name even though it was never numbered, and an
        // error notes that it was not initialised.
        Assert.Same(second, world.GetLevel(2));
        Assert.Contains("Error: Level [ 2 is not initilized", Engine.Log);

        // A score of 2200 on level 1 earns two stars.
        LevelPlayerPrefs.SetScore(1, 2200);
        world.SetVisibility(true);
        Assert.Equal(new[] { 1, 2 }, new[] { first.ID, second.ID });
        // The first two slots show the filled sprite; the third keeps its star child hidden and
        // its own background set to the empty sprite.
        Assert.Equal(new[] { "fill", "fill" }, slots.Take(2).Select(s => Shown(s).name).ToArray());
        Assert.False(slots[2].transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("empty", slots[2].sprite.name);
    }

    [Fact]
    public void MarkerOutOfViewShowsTheIndicatorWhoseClickFliesTheCameraBack()
    {
        var camera = new GameObject("camera").AddComponent<Camera>();
        Transform marker = new GameObject("marker").transform;
        // iconPosition is a child of the camera, so the indicator's expected spot moves with the
        // camera.
        Transform icon = Child<Transform>(camera, "iconPosition");
        icon.localPosition = new Vector3(2, -4, 0);
        var indicator = Build<TweenMe>(false);
        var button = Build<WelrinorButtonInteractable>();
        var controller = Build<LevelSelectController>(("mapCamera", camera.transform), ("playerIndicator", marker));
        var control = camera.gameObject.AddComponent<MapCameraControl>();
        // MapCameraControl is added to a live object, so its fields are filled through Set before
        // the first frame.
        foreach (var (field, value) in new (string, object)[] { ("levelSelectController", controller), ("playerIndicator", marker),
                 ("targetCamera", camera), ("iconPosition", icon), ("movingPlayerIndicator", indicator), ("buttonInteractable", button) })
            Set(control, field, value);
        Run(0.1f);
        // With the camera and the marker both at the origin, the marker is in view.
        Assert.False(control.isOutOfView);

        // Moving the camera 12 units up puts the marker out of view; within 0.6 s the indicator is
        // shown at the icon's world position.
        camera.transform.position = new Vector3(0, 12, 0);
        Run(0.6f);
        Assert.True(control.isOutOfView);
        Assert.True(indicator.gameObject.activeSelf);
        Near(icon.position, indicator.transform.position);

        // The click flies the camera back to the origin within 0.8 s, which brings the marker back
        // into view and hides the indicator.
        button.GetComponent<Button>().onClick.Invoke();
        Run(0.8f);
        Near(Vector3.zero, camera.transform.position);
        Assert.False(control.isOutOfView);
        Assert.False(indicator.gameObject.activeSelf);
    }

    [Fact]
    public void LevelStarsFillWonStarsAndRevealTrophiesOnlyForNewOnes()
    {
        var (slots, stars) = StarSlots();
        var trophy = new GameObject("trophy");
        // One star is queued as already held before this play of level 5.
        PlayerPrefs.SetInt("QueuedLevelstars", 1);
        LevelPlayerPrefs.SetScore(5, 3750);

        // The score is worth three stars, and one of them was already held. So the first slot
        // keeps the plain fill, and the two newly won stars get the tourney sprite and a trophy
        // each. The trophies start hidden and are parented to their slots.
        var trophies = stars.SetTrophy(5, trophy);
        Assert.Equal(new[] { "fill", "tourney", "tourney" }, slots.Select(s => Shown(s).name).ToArray());
        Assert.Equal(2, trophies.Count);
        Assert.All(trophies, t => Assert.False(t.activeSelf));
        Assert.Same(slots[2].transform, trophies[1].transform.parent);

        // A replay of a three-star level keeps its three stars and earns no trophy.
        PlayerPrefs.SetInt("QueuedLevelstars", 3);
        Assert.Empty(stars.SetTrophy(5, trophy));
        Assert.All(slots, s => Assert.Equal("fill", Shown(s).name));
    }

    [Fact]
    public void LevelProgressKeepsBestScoresStarsUnlocksAndTotalAcrossARestart()
    {
        LevelPlayerPrefs.SetScore(1, 3150);
        // A lower score never replaces the best one.
        LevelPlayerPrefs.SetScore(1, 100);
        LevelPlayerPrefs.SetScore(2, 2250);
        // SetUnlock returns true for level 3 and false for level 2; the highest unlocked level
        // becomes 3.
        Assert.True(LevelPlayerPrefs.SetUnlock(3));
        Assert.False(LevelPlayerPrefs.SetUnlock(2));
        // Level 1 at 3150 gives three stars and level 2 at 2250 gives two, so the total is 5.
        Assert.Equal(5, LevelPlayerPrefs.GetTotalStars());
        LevelPlayerPrefs.WelcomePackFirstOccurance(true);

        Restart(dataPath);
        Assert.Equal(3150, LevelPlayerPrefs.GetScore(1));
        Assert.Equal(new[] { 3, 2, 0 }, new[] { 1, 2, 3 }.Select(l => LevelPlayerPrefs.GetStar(l)).ToArray());
        Assert.Equal(5, LevelPlayerPrefs.GetTotalStars());
        Assert.Equal(3, LevelPlayerPrefs.GetMaxUnlockedLevel());
        Assert.True(LevelPlayerPrefs.IsWelComePackCame());

        // Stars clamp to one..three; a level without config has none.
        Assert.Equal(1050, LevelPlayerPrefs.GetScoreForStar(1, 0));
        Assert.Equal(3150, LevelPlayerPrefs.GetScoreForStar(1, 5));
        Assert.Equal(0, LevelPlayerPrefs.GetStar(999, 1000000));
        // Removing the unlock of level 1 does not touch level 3's unlock.
        LevelPlayerPrefs.DeleteUnlock(1);
        Assert.True(LevelPlayerPrefs.GetUnlock(3));
        LevelPlayerPrefs.DeleteUnlock(3);
        Assert.False(LevelPlayerPrefs.GetUnlock(3));
        LevelPlayerPrefs.DeleteScore(1);
        // Without level 1's three stars, only level 2's two are left.
        Assert.Equal(2, LevelPlayerPrefs.GetTotalStars());
    }

    [Fact]
    public void MenuButtonAndTheComicsMenuButtonGoBackToTheMap()
    {
        // Scene names are registered with no builder so LoadScene can switch between them.
        foreach (string scene in new[] { "Boot", "Map", "Game" }) Engine.RegisterScene(scene, null);
        SceneManager.LoadScene(Constants.Levels.GAME);
        // Both the menu button and KillScene load the map, and each needs one frame to take
        // effect.
        new GameObject("menu").AddComponent<MenuLevelButton>().GetComponent<Button>().onClick.Invoke();
        Run(0.05f);
        Assert.True(Constants.Levels.IsMap());

        SceneManager.LoadScene(Constants.Levels.GAME);
        new GameObject("comic").AddComponent<ComicStripsManager>().KillScene();
        Run(0.05f);
        Assert.True(Constants.Levels.IsMap());
    }

    [Fact]
    public void ComicPlaysItsPanelsOneByOneSkipsAndEndsOnTheVersusScreen()
    {
        GameObject[] panels = Enumerable.Range(0, 4).Select(i => new GameObject("panel" + i)).ToArray();
        Transform[] slots = Enumerable.Range(0, 4).Select(i => new GameObject("slot" + i).transform).ToArray();
        // Panels start at the origin, and each one settles on its own slot at (i, 5, 0).
        for (int i = 0; i < 4; i++) slots[i].position = new Vector3(i, 5, 0);
        GameObject skip = new GameObject("skip"), menu = new GameObject("menu"), versus = new GameObject("versus");
        foreach (GameObject go in new[] { skip, menu, versus }) go.SetActive(false);
        var comic = Build<ComicStripsManager>(("comicSprites", panels), ("finalPos", slots), ("skipButton", skip),
            ("goToMenuButton", menu), ("versusBG", versus), ("goodGuys", new GameObject()), ("badGuys", new GameObject()),
            ("actionImage", new GameObject()), ("rotatingBG", new GameObject()));

        Run(0.5f);
        // The skip button stays hidden for the first half second and is shown by 1.5 s.
        Assert.False(skip.activeSelf);
        Run(1.0f);
        Assert.True(skip.activeSelf);
        // A skip while the first panel still moves, another once the second has settled: the third
        // panel then stays its full 10 seconds.
        comic.BtnSkipDelay();
        Run(3.5f);
        Near(slots[0].position, panels[0].transform.position);
        Near(slots[1].position, panels[1].transform.position);
        comic.BtnSkipDelay();
        Run(10.5f);
        Near(slots[2].position, panels[2].transform.position);
        // The fourth panel has not moved yet at this point; it reaches its slot within the next
        // 1.6 s.
        Near(Vector3.zero, panels[3].transform.position);
        Run(1.6f);
        Near(slots[3].position, panels[3].transform.position);

        // A skip after the last panel opens the versus screen right away and hides skip and menu;
        // the menu button appears 1.6 s later.
        comic.BtnSkipDelay();
        Assert.True(versus.activeSelf);
        Assert.False(skip.activeSelf);
        Assert.False(menu.activeSelf);
        Run(1.6f);
        Assert.True(menu.activeSelf);
    }

    [Fact]
    public void GameSceneLoaderShowsTheSceneryOnlyInTheGameAndKeepsBirdHitsAcrossARestart()
    {
        foreach (string scene in new[] { "Boot", "Map", "Game" }) Engine.RegisterScene(scene, null);
        GameObject bird = new GameObject("bird"), onMap = new GameObject("mapOnly"), inGame = new GameObject("gameOnly");
        // Each object is marked DontDestroyOnLoad, so it survives the scene loads below.
        foreach (GameObject go in new[] { bird, onMap, inGame }) Object.DontDestroyOnLoad(go);
        var loader = Build<GameSceneLoader>(("birds", new[] { bird }), ("mapLoaders", new[] { onMap }), ("gameLoaders", new[] { inGame }));
        Object.DontDestroyOnLoad(loader);
        // Birds start hidden until a game scene loads.
        Assert.False(bird.activeSelf);

        SceneManager.LoadScene(Constants.Levels.GAME);
        Run(0.3f);
        // In the game the bird and the game-only scenery are shown; on the map only the map
        // scenery is shown.
        Assert.Equal((true, false, true), (bird.activeSelf, onMap.activeSelf, inGame.activeSelf));
        SceneManager.LoadScene(Constants.Levels.MAP);
        Run(0.3f);
        Assert.Equal((false, true, false), (bird.activeSelf, onMap.activeSelf, inGame.activeSelf));

        GlobalData.SetCurrentLevel(7);
        // With no argument, BirdHit records the current level, 7; a level can also be passed, as
        // with 8 below.
        loader.BirdHit();
        Restart(dataPath);
        // A new loader after the restart reads the saved hits in its first frame.
        loader = Build<GameSceneLoader>();
        Run(0.05f);
        Assert.True(loader.IsBirdHit(7));
        loader.BirdHit(8);
        Restart(dataPath);
        loader = Build<GameSceneLoader>();
        Run(0.05f);
        Assert.True(loader.IsBirdHit(7) && loader.IsBirdHit(8));
        Assert.False(loader.IsBirdHit(9));
    }

    [Fact]
    public void LevelThemeTakesTheViewOfTheLevelsRegionAndPlaysItsMusic()
    {
        // Two views: the first is filled in, the second is left empty to test the defaults.
        Build<ViewManager>(("gameViewsLoop", new[] { new GameViewLoop { bgSprite = "forest", bgMusic = "Jungle" }, new GameViewLoop() }));
        var music = Build<BgMusicManager>();
        SpriteRenderer[] backgrounds = Enumerable.Range(0, 3).Select(i => new GameObject("bg").AddComponent<SpriteRenderer>()).ToArray();

        // Level 45 falls in region 0, so the first view's sprite goes on every top background and
        // its music plays on a loop.
        GlobalData.SetCurrentLevel(45);
        var theme = Build<LevelThemeManager>(("topBgs", backgrounds));
        Run(0.05f);
        Assert.All(backgrounds, bg => Assert.Equal("forest", bg.sprite.name));
        AudioSource source = music.GetComponent<AudioSource>();
        Assert.Equal("Jungle", source.clip.name);
        Assert.True(source.isPlaying && source.loop);

        // Region 1 has an empty view: the defaults are shown and written back.
        theme.Activate(1);
        Assert.Equal("upper-beach", backgrounds[2].sprite.name);
        Assert.Equal("Farm12", source.clip.name);
        Assert.Equal("upper-beach", theme.views[1].bgSprite);
        Assert.Contains("Error: Top bg name is empty: 1", Engine.Log);

        // A level below the first has a region below 0: the first view is taken.
        GlobalData.SetCurrentLevel(0);
        // Turning the object off and on reruns the enable code with the new level.
        theme.gameObject.SetActive(false);
        theme.gameObject.SetActive(true);
        Run(0.05f);
        Assert.Contains("Error: Invalid Index: -1 for level : 0", Engine.Log);
        Assert.Equal("forest", backgrounds[0].sprite.name);
        // The current level is global, so it is put back to 1.
        GlobalData.SetCurrentLevel(1);
    }

    [Fact]
    public void EnvironmentEffectsTurnOnOnlyTheNamedEffect()
    {
        GameObject rain = new GameObject("rain"), snow = new GameObject("snow"), rain2 = new GameObject("rain2");
        var effects = Build<EnvironmentEffects>();
        // Two entries share the RAIN name, and a null entry is added at the end; ShowEffect must
        // pass over it without failing.
        effects.effects = new[] { (EnvironmentEffects.EffectName.RAIN, rain), (EnvironmentEffects.EffectName.SNOW, snow), (EnvironmentEffects.EffectName.RAIN, rain2) }
            .Select(e => new EnvironmentEffects.Effect { name = e.Item1, obj = e.Item2 }).Append(null).ToArray();
        effects.ShowEffect(EnvironmentEffects.EffectName.RAIN);
        // Every entry whose name matches is turned on, and every other entry is turned off.
        Assert.Equal((true, false, true), (rain.activeSelf, snow.activeSelf, rain2.activeSelf));
        effects.ShowEffect(EnvironmentEffects.EffectName.NONE);
        Assert.False(rain.activeSelf || snow.activeSelf || rain2.activeSelf);
    }

    [Fact]
    public void AnimalWalksTheLevelsUnlockedAnimalAlongThePathUntilGameOver()
    {
        // With level 30 unlocked, two of the three animals are unlocked, and the second of them is
        // the one that walks.
        LevelPlayerPrefs.SetMaxUnlockedLevel(30);
        GlobalData.SetCurrentLevel(30);
        var walk = Build<AnimalWalk>(false);
        var path = Child<PathManager>(walk, "path");
        path.waypoints = new[] { Child<Transform>(path, "left"), Child<Transform>(path, "right") };
        path.waypoints[0].position = new Vector3(-5, 0, 0);
        path.waypoints[1].position = new Vector3(5, 0, 0);
        // The mover follows the two-waypoint path; the animals are children of the mover, so they
        // move with it.
        var mover = Child<splineMove>(walk, "mover");
        mover.pathContainer = path;
        AnimalAnimator[] animals = new[] { Animals.Bg_Creature_1, Animals.Bg_Creature_2, Animals.Bg_Creature_3 }.Select(a =>
        {
            var animal = Child<AnimalAnimator>(mover, a.ToString());
            animal.gameObject.AddComponent<Animator>();
            animal.me = a;
            return animal;
        }).ToArray();
        walk.gameObject.SetActive(true);

        Assert.Equal(2, walk.unlockedAnims.Count);
        Assert.Same(animals[1], walk.animal);
        Assert.All(animals, a => Assert.False(a.gameObject.activeSelf));
        // The animal stays hidden for about 12 s, then is shown with the Show flag set on its
        // Animator.
        Run(12.1f);
        Assert.True(animals[1].gameObject.activeSelf);
        Assert.True(animals[1].GetComponent<Animator>().GetBool("Show"));
        // A straight walk goes left to right facing 180 degrees, a reversed one back facing 0.
        Run(2.1f);
        // The walk may run in either direction, so each check reads mover.reverse.
        Near(new Vector3(mover.reverse ? -5 : 5, 0, 0), mover.transform.position);
        Assert.Equal(mover.reverse ? 0f : 180f, mover.transform.eulerAngles.y, 3);
        Run(60f);
        Near(new Vector3(mover.reverse ? -5 : 5, 0, 0), mover.transform.position);
        // After GameOver the mover stays where it is put and does not start another walk.
        walk.GameOver();
        mover.transform.position = Vector3.zero;
        Run(62f);
        Assert.Equal(Vector3.zero, mover.transform.position);

        // With the animal setting off there is no walk.
        WelrinorSetting.Instance.userSetting.animalOn = false;
        walk.gameObject.SetActive(false);
        walk.gameObject.SetActive(true);
        // When the animal setting is off, the walk object turns itself off on enable.
        Assert.False(walk.gameObject.activeSelf);
    }

    [Fact]
    public void AnimalItemShowsItsIconAndNameAndHidesWhenLockedOrAnimalsAreOff()
    {
        LevelPlayerPrefs.SetMaxUnlockedLevel(30);
        Assert.NotNull(UnlockManager.Instance);
        // Icons are named after the Animals values 1 to 8, so the shown sprite can be checked by
        // name.
        Build<SpriteLoader>(("animalIcons", Enumerable.Range(1, 8).Select(i => new Sprite { name = ((Animals)i).ToString() }).ToArray()));
        // Builds an inactive item with its animal and unlockedOnly set, adds the Image it draws
        // on, then enables it.
        AnimalItem Item(Animals animal)
        {
            var item = Build<AnimalItem>(false, ("me", animal), ("unlockedOnly", true));
            item.gameObject.AddComponent<Image>();
            item.gameObject.SetActive(true);
            return item;
        }
        AnimalItem open = Item(Animals.Bg_Creature_1), locked = Item(Animals.Bg_Creature_3);
        Assert.True(open.gameObject.activeSelf);
        Assert.Equal("Bg_Creature_1", open.GetComponent<Image>().sprite.name);
        Assert.Equal("Blue Bird", open.GetName());
        // Bg_Creature_3 is still locked at level 30, so an unlockedOnly item hides itself.
        Assert.False(locked.gameObject.activeSelf);

        WelrinorSetting.Instance.userSetting.animalOn = false;
        open.gameObject.SetActive(false);
        open.gameObject.SetActive(true);
        // When the animal setting is off, even an unlocked item hides itself on enable.
        Assert.False(open.gameObject.activeSelf);

        // An item built with default fields logs an error.
        Build<AnimalItem>();
        Assert.Contains("Error: AnimalItem is wrong. ", Engine.Log);
    }

    [Fact]
    public void PathIndicatorEmitsAParticleFiveTimesASecondTurnedWithThePath()
    {
        var indicator = Build<PathIndicator>(false, ("modRotation", 90f));
        var particles = Child<ParticleSystem>(indicator, "particles");
        indicator.gameObject.SetActive(true);
        // At 0.2 s spacing, 0.9 s covers five emissions.
        Run(0.9f);
        Assert.Equal(5, particles.particleCount);
        // startRotation is in radians, so the 90-degree modRotation becomes 90 × Deg2Rad.
        Assert.Equal(90 * Mathf.Deg2Rad, particles.startRotation, 4);
    }

    [Fact]
    public void AppConfigScalesPricesAndGiftTimesAndFollowsTheLevelCurves()
    {
        // With no downloaded config the factor is 1.
        Assert.Equal(1f, AppConfig.ConfigAdjustFactor);
        ConfigDownloader.Instance.config = new ConfigDownloader.Config { setting = new ConfigDownloader.Setting { Adjust = 3f } };
        CoinManager.Instance.Add(450);
        PlayerPrefs.SetInt("LocalAnalytics.DollarsInAppPurchase", 45);
        Assert.NotNull(LocalAnalytics.Instance);
        // Setting Adjust, the coin count and the purchase total changes the factor to 2 × 1.6 ×
        // 1.4.
        Assert.Equal(2f * 1.6f * 1.4f, AppConfig.ConfigAdjustFactor, 4);

        LevelPlayerPrefs.SetMaxUnlockedLevel(300);
        // Gift times depend on the highest unlocked level and on the index; an index of -1 is
        // still accepted.
        Assert.Equal(1320f, AppConfig.GetLocalGiftTime(7), 3);
        LevelPlayerPrefs.SetMaxUnlockedLevel(1);
        Assert.Equal(270f, AppConfig.GetLocalGiftTime(-1), 3);

        Assert.Equal(5, AppConfig.GetBirdKillGold(true));
        // Bird kills pay a fixed 5 when the flag is true, and an amount in the 1 to 4 range when
        // it is false.
        Assert.InRange(AppConfig.GetBirdKillGold(false), 1, 4);

        // Each curve steps down at level thresholds: arrow length falls from 24 to 20 at level
        // 200, the extender jumps from 7 to 14 at level 5, and bird speed rises from 1 at level 49
        // to 1.25 at level 50.
        Assert.Equal(new[] { 24, 20, 16 }, new[] { 199, 200, 2000 }.Select(AppConfig.GetArrowLength).ToArray());
        Assert.Equal(new[] { 7, 14, 2 }, new[] { 4, 5, 5000 }.Select(AppConfig.GetArrowExtenderLength).ToArray());
        Assert.Equal(new[] { 1f, 1.25f, 2f }, new[] { 49, 50, 450 }.Select(AppConfig.GetBirdSpeed).ToArray());
        // From the first Neverland level on, the arrow and extender lengths ignore the level
        // passed in and stay at their long values.
        GlobalData.SetCurrentLevel(GlobalData.NEVERLAND_LEVEL_START);
        Assert.Equal(24, AppConfig.GetArrowLength(2000));
        Assert.Equal(14, AppConfig.GetArrowExtenderLength(5000));
        GlobalData.SetCurrentLevel(1);
    }

    [Fact]
    public void EditorSpawnSpritesTurnsTheMapImagesIntoSpriteRenderersOnlyInTheEditor()
    {
        // Clearing isPlaying makes the spawner run its editor-only conversion.
        Application.isPlaying = false;
        Transform parent = new GameObject("sprites").transform;
        // The spawner replaces any children the target parent already has.
        new GameObject("old").transform.SetParent(parent);
        var spawner = Build<EditorSpawnSprites>(false, ("parent", parent));
        var image = Child<Image>(Child<Transform>(Child<Transform>(spawner, "World"), "Frame"), "Map7");
        image.sprite = new Sprite { name = "map7" };
        spawner.gameObject.SetActive(true);

        Transform made = parent.GetChild(0);
        Assert.Equal(1, parent.childCount);
        // Map7 becomes WorldSprite07: the number is padded to two digits. The source Image is
        // turned off, and the spawner disables itself after one pass.
        Assert.Equal("WorldSprite07", made.name);
        Assert.Equal("map7", made.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-2, made.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(1.23f * Vector3.one, made.localScale);
        Assert.False(image.enabled);
        Assert.False(spawner.enabled);
    }

    [Fact]
    public void EditorLevelShuffleSwapsLevelsInsideEachBatchMovingConfigRowsWithTheirFiles()
    {
        // The tool reads and writes fixed paths under Application.dataPath, so the test builds
        // that folder and deletes it in the finally block.
        string folder = Application.dataPath + "/Bubble Shooter Original/Resources/MapData/";
        Directory.CreateDirectory(folder + "Levels");
        try
        {
            // Two hundred levels, 2201 to 2400, each with a config row and a level file holding
            // the same data.
            File.WriteAllLines(folder + "GameLevelsConfig.csv", new[] { "Level,Data" }.Concat(Enumerable.Range(2201, 200).Select(l => l + ",data" + l)));
            foreach (int level in Enumerable.Range(2201, 200)) File.WriteAllText(folder + "Levels/config_level_data_" + level + ".txt", "data" + level);
            Build<EditorLevelShuffle>(("isDryRun", false));
            Run(0.05f);

            string[] rows = File.ReadAllLines(folder + "GameLevelsConfig.csv");
            // The header and all 200 rows remain.
            Assert.Equal(201, rows.Length);
            for (int i = 1; i < rows.Length; i++)
            {
                int level = 2200 + i;
                string data = File.ReadAllText(folder + "Levels/config_level_data_" + level + ".txt");
                Assert.Equal(level + "," + data, rows[i]);
                // Each row still matches its own file, and the data moved only within its batch of
                // 25: the data from 2201 to 2225 stays in 2201 to 2225, and so on.
                Assert.Equal((level - 2201) / 25, (int.Parse(data.Substring(4)) - 2201) / 25);
            }
            // At least one level's data moved.
            Assert.NotEqual(Enumerable.Range(2201, 200).Select(l => "data" + l), rows.Skip(1).Select(r => r.Split(',')[1]));
        }
        finally
        {
            // Deleting the whole folder tree removes every file written by the tool.
            Directory.Delete(Application.dataPath + "/Bubble Shooter Original", true);
        }
    }
}
