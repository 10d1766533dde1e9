using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Xunit;

/// <summary>
/// Tests for aiming, the canon shield, birds, the dragon, paint drops and the level tutorials.
/// </summary>
public class GameplayTests : EngineTest
{
    static Transform At(float x, float y, string name = "point")
    {
        var t = new GameObject(name).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>
    /// ID and originalId start equal, so a recolour shows up as a difference between them.
    /// </summary>
    static Bubble BubbleAt(Component parent, float x, float y, int id = 1)
    {
        var bubble = Build<Bubble>(("ID", id), ("originalId", id));
        if (parent != null) bubble.transform.SetParent(parent.transform, false);
        bubble.transform.position = new Vector3(x, y, 0);
        return bubble;
    }

    /// <summary>A board whose first row is at y 2, walls at x ±1.5, the loaded bubble at (0, -3).</summary>
    static GameplayController Game()
    {
        var board = Build<BubbleBoard>(("topLeftCell", new Vector2(-1.25f, 2f)));
        var controller = Build<GameplayController>(("leftWall", At(-1.5f, 0)), ("rightWall", At(1.5f, 0)), ("bubbleBoard", board),
            ("_shootArrow", Build<ArrowController>()), ("_loadedBubble", BubbleAt(null, 0, -3)));
        controller.transform.position = Vector3.zero;
        return controller;
    }

    /// <summary>
    /// A skeleton whose data lists the given animation names.
    /// </summary>
    static SkeletonAnimation Skeleton(params string[] animations) =>
        Build<SkeletonAnimation>(("skeletonDataAsset", new SkeletonDataAsset { animationNames = animations }));

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    [Fact]
    public void AimTraceBouncesOffBothWallsAndShowsTheHelperWhereItMeetsTheBoard()
    {
        var game = Game();
        var board = (BubbleBoard)game._bubbleBoard;
        // Four bubbles sit 0.5 apart on the first row, from x -0.25 to 1.25.
        foreach (float x in new[] { -0.25f, 0.25f, 0.75f, 1.25f }) BubbleAt(board, x, 2f);
        GameObject normal = new GameObject("normal"), prediction = new GameObject("prediction");
        Transform target = new GameObject("target").transform;
        var aim = Build<AimPredictor>(("aimTargetHelper", target), ("normalAimHelper", normal), ("predictionObj", prediction));
        Assert.Equal(-1.5f, GameplayController.LeftWall);
        Assert.Equal(1.5f, GameplayController.RightWall);

        // With the booster, a 45° shot ends at x -0.5, 0.433 below the first row, and the normal
        // helper shows.
        game.IsUsingAimBooster = true;
        game._shootArrow.transform.eulerAngles = new Vector3(0, 0, 45);
        aim.UpdatePrediction();
        Assert.Equal(-0.5f, target.position.x, 2);
        Assert.Equal(2f - 0.433f, target.position.y, 2);
        Assert.True(normal.activeSelf);
        Assert.False(prediction.activeSelf);
        aim.DisableAssist();
        Assert.False(normal.activeSelf);

        // A bomb uses the prediction object instead. Aimed straight up, it stops at x 0, below the
        // gap between the two middle bubbles.
        game._loadedBubble.ID = BubbleIds.BOMB;
        game._shootArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        aim.UpdatePrediction();
        Assert.True(prediction.activeSelf);
        Assert.False(normal.activeSelf);
        Assert.Equal(0f, target.position.x, 2);
        Assert.Equal(2f - 0.433f, target.position.y, 2);
        aim.DisableAssist();
        Assert.False(prediction.activeSelf);

        // A normal bubble at 30° shows neither helper.
        game._shootArrow.transform.eulerAngles = new Vector3(0, 0, 30);
        game._loadedBubble.ID = 1;
        aim.UpdatePrediction();
        Assert.False(normal.activeSelf);
        Assert.False(prediction.activeSelf);

        // The marker hides its sprite past the wall at 1.5 and shows it inside.
        var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
        var marker = Build<PredictorObj>(("spriteRenderer", sprite));
        marker.transform.position = new Vector3(1.6f, 0, 0);
        Run(0.05f);
        Assert.False(sprite.gameObject.activeSelf);
        marker.transform.position = new Vector3(-1.4f, 0, 0);
        Run(0.05f);
        Assert.True(sprite.gameObject.activeSelf);
    }

    [Fact]
    public void PerFrameAimProbeStaysWhereItMeetsTheBoard()
    {
        var game = Game();
        foreach (float x in new[] { -0.25f, 0.25f }) BubbleAt((BubbleBoard)game._bubbleBoard, x, 2f);
        GameObject normal = new GameObject("normal");
        Transform target = new GameObject("target").transform;
        // Value 1 of the private nested PredictionType enum is built by reflection.
        var perFrame = System.Enum.ToObject(typeof(AimPredictor).GetNestedType("PredictionType", System.Reflection.BindingFlags.NonPublic), 1);
        var aim = Build<AimPredictor>(("aimTargetHelper", target), ("normalAimHelper", normal), ("predictionObj", new GameObject("prediction")), ("predictionType", perFrame));
        game.IsUsingAimBooster = true;
        game._shootArrow.transform.eulerAngles = new Vector3(0, 0, 90);
        aim.UpdatePrediction();
        // After 7 s of updates the helper still rests at the same point as the one-shot trace.
        Run(7f);
        Assert.True(normal.activeSelf);
        Assert.Equal(0f, target.position.x, 2);
        Assert.Equal(2f - 0.433f, target.position.y, 2);
    }

    [Fact]
    public void CanonShieldShowsAndHidesAtTheCanonsRotation()
    {
        var canon = Build<Canon>();
        canon.transform.eulerAngles = new Vector3(0, 0, 30);
        var dummy = new GameObject("dummy");
        var muzzle = new GameObject("muzzle").AddComponent<SpriteRenderer>();
        var part = new GameObject("part").AddComponent<SpriteRenderer>();
        var shield = Build<CanonSheild>(false, ("canon", canon), ("dummyCanon", dummy), ("canonMuzzleSheild", muzzle), ("sheildParts", new[] { part.gameObject }));

        // During the 0.3 s scale-in the dummy is hidden and the muzzle is drawn at order 3.
        shield.Show();
        Assert.True(shield.gameObject.activeSelf);
        Assert.False(dummy.activeSelf);
        Assert.Equal(3, muzzle.sortingOrder);
        // Afterwards the dummy is back, the muzzle moves to -1, and both follow the canon's
        // rotation every frame.
        Run(0.3f);
        Assert.Equal(Vector3.one, shield.transform.localScale);
        Assert.True(dummy.activeSelf);
        Assert.Equal(-1, muzzle.sortingOrder);
        Assert.Equal(30f, muzzle.transform.eulerAngles.z);
        Assert.Equal(30f, dummy.transform.eulerAngles.z);

        canon.transform.eulerAngles = new Vector3(0, 0, -20);
        Run(0.05f);
        Assert.Equal(-20f, dummy.transform.eulerAngles.z);

        // Hide hides the dummy at once, fades the parts to alpha 0 and leaves scale 2 when it
        // deactivates. The next Show restores white.
        shield.Hide();
        Assert.False(dummy.activeSelf);
        Run(0.3f);
        Assert.False(shield.gameObject.activeSelf);
        Assert.Equal(Vector3.one * 2, shield.transform.localScale);
        Assert.Equal(0f, part.color.a);
        shield.Show();
        Assert.Equal(Color.white, part.color);
        Run(0.3f);
        // A Show 0.1 s into a Hide still ends shown and opaque.
        shield.Hide();
        Run(0.1f);
        shield.Show();
        Run(0.3f);
        Assert.True(shield.gameObject.activeSelf);
        Assert.Equal(Color.white, part.color);
    }

    /// <summary>
    /// The clips are named so the tests can check which sound is playing.
    /// </summary>
    static BaseManager Sounds()
    {
        var manager = Build<BaseManager>(false);
        manager.sfxRescueBirds = new BaseManager.SFXRescueBirds { release = Clip("release"), landed = Clip("landed"), speech = Clip("speech"), flying = new[] { Clip("fly") } };
        manager.sfxBoss = new BaseManager.SFXEnemy { entry = Clip("entry"), win = Clip("win"), gContinue = Clip("continue"), happy = Clip("happy") };
        return manager;
    }

    BabyBirdController Bird(bool flyAway = false)
    {
        // Prefabs sit under an inactive parent, so they stay dormant until copied.
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var speech = Build<SpeechBubble>(("emotesSprites", new[] { new Sprite() }), ("emoteRenderer", new GameObject("emote").AddComponent<SpriteRenderer>()));
        Set(speech, "tweenMe", speech.gameObject.AddComponent<TweenMeNonUI>());
        speech.transform.SetParent(prefabs.transform, false);
        var area = new GameObject("area", typeof(RectTransform)).AddComponent<Image>();
        area.rectTransform.sizeDelta = new Vector2(1, 1);
        area.transform.position = new Vector3(0, -4, 0);
        var bird = Build<BabyBirdController>(false, ("landingAreas", new[] { area }), ("walkArea", new Vector4(-1, 1, -4, -3)),
            ("flyAwayBirdScreenOutPoint", new[] { At(5, 5) }), ("speechBubblePrefab", speech));
        bird.audioSource = bird.gameObject.AddComponent<WelrinorAudioSource>();
        var item = Skeleton("Flying", "Transition", "Idle", "Idle_Look", "Walk", "Happy rescued", "Continue", "Win", "GameOver")
            .gameObject.AddComponent<BabyBirdItem>();
        item.flyAwayBird = flyAway;
        bird.InitializeForLevel(item, 1);
        bird.gameObject.SetActive(true);
        return bird;
    }

    static string Playing(Component character) => character.GetComponentInChildren<SkeletonAnimation>(true).AnimationName;

    [Fact]
    public void RescuedBirdFliesLandsWandersAndFollowsTheGameEvents()
    {
        Sounds();
        GlobalData.SetCurrentLevel(1);
        Game().levelCleared = true;
        var reporter = Build<GameplayAnimReporter>(("birdsToRescue", 2));
        var bird = Bird();
        var audio = bird.GetComponent<AudioSource>();

        // The release sound plays at once, then Flying with the fly clip looped.
        Run(0.1f);
        Assert.Equal("release", audio.clip.name);
        Run(0.5f);
        Assert.Equal("Flying", Playing(bird));
        Assert.Equal("fly", audio.clip.name);
        Assert.True(audio.loop);

        // After landing, the bird plays landed or speech and wanders near the walk area.
        Run(6f);
        Assert.Contains(audio.clip.name, new[] { "landed", "speech" });
        Assert.Contains(Playing(bird), new[] { "Idle", "Idle_Look", "Walk" });
        Assert.InRange(bird.transform.position.y, -4.6f, -2.9f);

        // Lose, Continue and Appear switch the animation at once. Happy rescued returns to an idle
        // state after about 1 s.
        reporter.Lose();
        Assert.Equal("Continue", Playing(bird));
        reporter.Continue();
        Assert.Contains(Playing(bird), new[] { "Idle", "Idle_Look", "Walk" });
        reporter.SpecialAnim(SpecialState.Appear);
        Assert.Equal("Happy rescued", Playing(bird));
        Run(1.05f);
        Assert.Contains(Playing(bird), new[] { "Idle", "Idle_Look", "Walk" });

        reporter.Win();
        Run(3f);
        Assert.Equal("Win", Playing(bird));
        Assert.Empty(Errors());
    }

    [Fact]
    public void BirdKeepsAnEventForAfterItLandsAndFlyAwayBirdsCountAtTakeOff()
    {
        Sounds();
        GlobalData.SetCurrentLevel(1);
        Game();
        var reporter = Build<GameplayAnimReporter>(("birdsToRescue", 2));
        var flyAway = Bird(true);
        var landing = Bird();
        // A GameOver sent while the bird still flies is kept and played once it lands. By then the
        // fly-away bird is destroyed.
        Run(0.7f);
        reporter.GameOver();
        Assert.Equal("Flying", Playing(landing));

        Run(8f);
        Assert.True(flyAway == null);
        Assert.Equal("GameOver", Playing(landing));
        Assert.Empty(Errors());
    }

    static DragonItem DragonPrefab(EnemyTheme theme)
    {
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var skeleton = Skeleton("Entry", "Idle", "Hit", "Die", "Die_Ctd", "Continue", "Happy", "Aim", "Bubble_Hit", "Bubble_Miss");
        skeleton.transform.SetParent(prefabs.transform, false);
        skeleton.gameObject.AddComponent<WelrinorAudioSource>();
        var dragon = skeleton.gameObject.AddComponent<DragonItem>();
        dragon.me = theme;
        dragon.idleTimeScale = dragon.hitTimeScale = dragon.happyTimeScale = 1f;
        dragon.startPosition = new Vector3(3, 0, 0);
        dragon.endPosition = new Vector3(1, 0, 0);
        Set(dragon, "spineAnimation", skeleton);
        Set(dragon, "error", 0f); // the stand-in's clips last 1 s: the walk takes the whole entry clip
        return dragon;
    }

    [Fact]
    public void DragonIsSpawnedOnceThenWalksInReactsAndDies()
    {
        Sounds();
        var game = Game();
        GlobalData.SetCurrentLevel(10);
        var reporter = Build<GameplayAnimReporter>(("birdsToRescue", 2));
        var prefab = DragonPrefab(EnemyTheme.Boss);
        Engine.RegisterResource("Enemies/Boss", () => prefab.gameObject);
        var spawner = Build<DragonItemSpawner>(("me", EnemyTheme.Boss), ("dragonPath", new[] { At(0, 0), At(1, 1), At(2, 2) }));
        Build<LevelCharacterManager>(("dragonSpawner", spawner));
        Run(0.05f);

        // The spawner makes its dragon at start-up. Spawn returns that same instance while it is
        // held, so only one exists.
        DragonItem dragon = spawner.item;
        Assert.NotNull(dragon);
        Assert.Same(dragon, spawner.Spawn());
        Assert.Single(spawner.GetComponentsInChildren<DragonItem>(true));
        Assert.False(dragon.gameObject.activeSelf);
        Assert.Equal(3, LevelCharacterManager.Instance.dragonPath.Length);

        // The dragon appears 1.4 to 1.6 s after GameStarting and plays Entry with its sound. It
        // walks from x 3 to 1 within that clip, then stays there and idles with the sound stopped.
        reporter.GameStarting();
        Run(1.4f);
        Assert.False(dragon.gameObject.activeSelf);
        Run(0.2f);
        Assert.True(dragon.gameObject.activeSelf);
        Assert.Equal("Entry", Playing(dragon));
        var audio = dragon.GetComponent<AudioSource>();
        Assert.Equal("entry", audio.clip.name);
        Assert.True(audio.isPlaying);
        Run(1f);
        Assert.Equal(new Vector3(1, 0, 0), dragon.transform.localPosition);
        Run(2f);
        Assert.Equal(new Vector3(1, 0, 0), dragon.transform.localPosition);
        Assert.Equal("Idle", Playing(dragon));
        Assert.False(audio.isPlaying);

        // A missed bubble plays Bubble_Miss with the happy sound for about 1 s.
        reporter.SpecialAnim(SpecialState.BubbleMiss);
        Assert.Equal("Bubble_Miss", Playing(dragon));
        Assert.Equal("happy", audio.clip.name);
        Run(1.05f);
        Assert.Equal("Idle", Playing(dragon));
        reporter.Lose();
        Assert.Equal("Continue", Playing(dragon));
        reporter.Continue();
        Assert.Equal("Idle", Playing(dragon));

        // With two birds to rescue, the first landing hits the dragon and the second kills it. Die
        // leads into Die_Ctd about 1 s later.
        reporter.BirdLanded();
        Run(0.05f);
        Assert.Equal("Hit", Playing(dragon));
        Run(1.05f);
        Assert.Equal("Idle", Playing(dragon));
        reporter.BirdLanded();
        Run(0.05f);
        Assert.Equal("Die", Playing(dragon));
        Assert.True(game.isBossDeathAnimationStart);
        Run(1.1f);
        Assert.Equal("Die_Ctd", Playing(dragon));
        Assert.Empty(Errors());

        // Free lets go of the instance, so a later Spawn returns a new one.
        spawner.Free();
        Run(0.05f);
        Assert.True(spawner.item == null);
        dragon = spawner.Spawn();
        spawner.Free();
        Assert.NotSame(dragon, spawner.Spawn());
    }

    [Fact]
    public void DragonImageBlinkerBlinksTheIdleImagesOfItsTheme()
    {
        // Idle frames load by index from the theme's folder. Frame 0 shows at once, frame 1 after
        // about 3 s, then 0 again within 0.1 s.
        Sprite open = new Sprite(), shut = new Sprite();
        Engine.RegisterResource("Dragons/MiniBoss/Images/Idle/0", () => open);
        Engine.RegisterResource("Dragons/MiniBoss/Images/Idle/1", () => shut);
        var blinker = Build<DragonImageBlinker>(("me", EnemyTheme.MiniBoss));
        var image = blinker.GetComponent<Image>();
        Assert.Equal("Dragons/MiniBoss/Images/Idle/", blinker.folderPath);
        Run(0.05f);
        Assert.Same(open, image.sprite);
        Run(3.02f);
        Assert.Same(shut, image.sprite);
        Run(0.1f);
        Assert.Same(open, image.sprite);
    }

    PaintPowerupDrop Drop(Bubble target, int color)
    {
        var textures = Enumerable.Range(0, 7).Select(i => new Texture2D(1, 1)).ToArray();
        var drop = Build<PaintPowerupDrop>(false, ("speed", 1000f), ("curveFactor", 0.2f), ("dropMat", new Material()), ("splashMat", new Material()), ("splashDropMat", new Material()),
            ("dropSprites", textures), ("splashSprites", textures), ("slpashDropSprites", textures));
        Set(drop, "audioSource", drop.gameObject.AddComponent<WelrinorAudioSource>());
        // The first child carries the drop sprite. The second, inactive, is the splash.
        new GameObject("drop").AddComponent<SpriteRenderer>().transform.SetParent(drop.transform, false);
        var splash = new GameObject("splash");
        splash.SetActive(false);
        splash.transform.SetParent(drop.transform, false);
        drop.gameObject.SetActive(true);
        drop.transform.position = new Vector3(0, -2, 0);
        drop.target = target;
        drop.ColorID = color;
        drop.isAlive = true;
        return drop;
    }

    [Fact]
    public void PaintDropHomesOntoItsBubbleAndRecoloursIt()
    {
        Build<BaseManager>(false);
        var painted = BubbleAt(null, 1, 1, 2);
        var iron = BubbleAt(null, -1, 1, BubbleIds.IRON);
        var drop = Drop(painted, 5);
        var ironDrop = Drop(iron, 5);
        Assert.Equal(5, drop.ColorID);
        Assert.NotNull(drop.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);

        // At speed 1000 both drops arrive and destroy themselves within 2 s. The target bubble
        // takes colour 5 but keeps its place and originalId. The iron bubble keeps its ID.
        Run(2f);
        Assert.True(drop == null);
        Assert.Equal(painted.transform.position, new Vector3(1, 1, 0));
        Assert.Equal(5, painted.ID);
        Assert.Equal(2, painted.originalId);
        Assert.Equal(BubbleIds.IRON, iron.ID);

        var reward = Build<RewardBubble>(("bubbleSpriteRenderer", new GameObject("b").AddComponent<SpriteRenderer>()),
            ("itemSpriteRenderer", new GameObject("i").AddComponent<SpriteRenderer>()));
        Sprite bubbleSprite = new Sprite(), itemSprite = new Sprite();
        reward.SetSprites(bubbleSprite, itemSprite);
        Assert.Same(itemSprite, Object.FindObjectsOfType<SpriteRenderer>().First(s => s.name == "i").sprite);

        // Splash has no boost bubble and maps to -1.
        Assert.Equal(BubbleIds.BOMB, BoostType.Bomb.GetBoostBubbleId());
        Assert.Equal(BubbleIds.SNAKE, BoostType.Snake.GetBoostBubbleId());
        Assert.Equal(-1, BoostType.Splash.GetBoostBubbleId());
    }

    NewBallHelper Helper()
    {
        var helper = Build<NewBallHelper>(false, ("content", Build<PlaneTweener>()), ("icon", new GameObject("icon").AddComponent<Image>()),
            ("title", new GameObject("title").AddComponent<WelrinorText>()), ("description", new GameObject("description").AddComponent<WelrinorText>()),
            ("tutorialParent", new GameObject("tutorials")));
        helper.gameObject.SetActive(true);
        return helper;
    }

    [Fact]
    public void LevelHelpShowsTheNewBallOrTutorialAndPausesUntilClosed()
    {
        var game = Game();
        Build<SpriteLoader>(("bubbleSprites", new[] { new Sprite(), new Sprite() }));
        int done = 0;

        // Level 7 introduces a new ball, so the game pauses on its card.
        GlobalData.SetCurrentLevel(7);
        var helper = Helper();
        helper.ShowLevelHelp(() => done++);
        Assert.True(game.gamePaused);
        Assert.True(helper.content.gameObject.activeSelf);
        Assert.Equal("New Ball!", helper.title.Get());
        Assert.EndsWith(": Clears a whole row of bubbles.", helper.description.Get());
        Assert.Same(SpriteLoader.Instance.bubbleSprites[0], helper.icon.sprite);
        Time.timeScale = 0.5f;
        // Closing resumes play, sets Time.timeScale back to 1 and points the arrow straight up at
        // 90°.
        helper.Close();
        Run(1f);
        Assert.False(game.gamePaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(90f, game._shootArrow.transform.eulerAngles.z);
        Assert.Equal(1, done);

        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var tutorial = new GameObject("aim tutorial", typeof(Animator), typeof(PlaneTweener), typeof(ButtonEventBinder));
        tutorial.transform.SetParent(prefabs.transform, false);
        new GameObject("ok", typeof(Button)).transform.SetParent(tutorial.transform, false);
        Engine.RegisterResource(NewBallHelper.PrefabNames.AIM, () => tutorial);
        // Level 1 shows the aim tutorial. The first press does not end it; a press after it has
        // played on does.
        GlobalData.SetCurrentLevel(1);
        helper = Helper();
        helper.ShowLevelHelp(() => done++);
        Run(0.5f);
        var shown = helper.tutorialParent.GetComponentInChildren<Animator>();
        Assert.Equal(0, shown.GetInteger("Tutorial_Index"));
        Assert.True(shown.GetBool("Play_Tutorial"));
        Assert.True(game.gamePaused);
        Click(shown.GetComponentInChildren<Button>());
        Run(0.5f);
        Assert.True(game.gamePaused);
        Run(1.6f);
        Click(shown.GetComponentInChildren<Button>());
        Run(0.5f);
        Assert.False(game.gamePaused);
        Assert.Equal(2, done);

        // Level 21 has no help. The callback runs at once and the helper destroys itself.
        GlobalData.SetCurrentLevel(21);
        helper = Helper();
        helper.ShowLevelHelp(() => done++);
        Run(0.05f);
        Assert.True(helper == null);
        Assert.Equal(3, done);
        Assert.False(game.gamePaused);
    }

    [Fact]
    public void BoostTutorialPointsAtItsButtonAndSwapTutorialClosesOnASwap()
    {
        var game = Game();
        PlayerPrefs.SetInt("MaxUnlockedLevel", 6);
        Build<GameSceneController>(("boosterButtons", new[] { new GameSceneController.BoosterButton { boost = BoostType.Bomb, button = At(2, -4) } }));
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        var tutorial = new GameObject("bomb tutorial", typeof(Animator), typeof(PlaneTweener));
        tutorial.transform.SetParent(prefabs.transform, false);
        new GameObject("pointer").transform.SetParent(tutorial.transform, false);
        Engine.RegisterResource(NewBallHelper.PrefabNames.BOMB, () => tutorial);
        GlobalData.SetCurrentLevel(6);
        var helper = Helper();
        helper.ShowLevelHelp();
        Run(0.4f);
        Assert.True(game.gamePaused);
        // The tutorial's pointer child is moved onto the bomb button at (2, -4). Its animator
        // index is 2.
        Assert.Equal(new Vector3(2, -4, 0), helper.tutorialParent.transform.GetChild(0).GetChild(0).position);
        Assert.Equal(2, helper.tutorialParent.GetComponentInChildren<Animator>().GetInteger("Tutorial_Index"));

        var swap = new GameObject("swap tutorial", typeof(Animator), typeof(PlaneTweener));
        swap.transform.SetParent(prefabs.transform, false);
        Engine.RegisterResource(NewBallHelper.PrefabNames.SWAP, () => swap);
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        game._nextBubble = BubbleAt(null, 1, -3, 4);
        game._loadedBubble.gameObject.AddComponent<CircleCollider2D>().radius = 0.25f;
        Bubble loaded = game._loadedBubble;
        GlobalData.SetCurrentLevel(4);
        helper = Helper();
        helper.ShowLevelHelp();
        // A tap at the screen centre keeps the swap tutorial open.
        Input.Tap(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        Run(0.05f);
        Assert.True(game.gamePaused);

        // A tap low on the screen swaps the loaded and next bubbles and resumes play.
        Input.Tap(new Vector3(Screen.width / 2f, Screen.height * 0.2f, 0));
        Run(0.05f);
        Assert.False(game.gamePaused);
        Assert.Equal(4, game._loadedBubble.ID);
        Assert.Equal(new Vector3(1, -3, 0), loaded.transform.position);
    }

    [Fact]
    public void TutorialButtonsForwardClicksAndOpenTheDialogOnlyForUnlockedBoosts()
    {
        PlayerPrefs.SetInt("MaxUnlockedLevel", 6);
        var dialog = Build<BoostDialogUI>(("title", new GameObject("t").AddComponent<WelrinorText>()), ("description", new GameObject("d").AddComponent<WelrinorText>()));
        dialog.myTweener = Build<PlaneTweener>(false);
        var magic = Build<TutorialBoostButton>(("myBoost", BoostType.Magic));
        var bomb = Build<TutorialBoostButton>(("myBoost", BoostType.Bomb));
        // At max level 6 the magic button opens nothing, while the bomb button opens its dialog.
        Click(magic);
        Assert.False(dialog.myTweener.gameObject.activeSelf);
        Click(bomb);
        Assert.True(dialog.myTweener.gameObject.activeSelf);
        Assert.Equal("Bomb", dialog.title.Get());
        Assert.Equal("Blasts all bubbles around where it lands.", dialog.description.Get());

        GameObject panel = new GameObject("panel"), full = new GameObject("full");
        var duplicate = Build<DuplicateButton>();
        var overlay = Build<TutorialOverlay>(("duplicateBtn", duplicate), ("duplicateBtnLarge", Build<DuplicateButton>()),
            ("tutorialPanel", panel), ("tutorialPanelLarge", new GameObject("large")), ("fullscreenBtn", full), ("fullscreenBtnLarge", new GameObject("fullLarge")));
        Run(0.05f);
        Assert.Same(overlay, TutorialOverlay.Instance);
        var target = Build<WelrinorButtonInteractable>();
        int clicks = 0;
        target.AddOnClick(() => clicks++);
        // The panel moves to the given point, and a duplicate click is passed to the target once
        // before the panel hides.
        overlay.Show(new Vector3(1, 2, 0), target, false, true, true);
        Assert.True(panel.activeSelf);
        Assert.True(full.activeSelf);
        Assert.Equal(new Vector3(1, 2, 0), panel.transform.position);
        Click(duplicate);
        Assert.Equal(1, clicks);
        Assert.False(panel.activeSelf);
        // A shown overlay clicks the target itself after about 10 s. Hiding it first, or a click
        // already passed on, stops that.
        Run(10.1f);
        Assert.Equal(1, clicks);
        overlay.Show(Vector3.zero, target, false, false, true);
        overlay.Hide();
        Run(10.1f);
        Assert.Equal(1, clicks);
        overlay.Show(Vector3.zero, target, false, false, true);
        Run(10.1f);
        Assert.Equal(2, clicks);
        Assert.False(panel.activeSelf);

        var anim = new GameObject("anim").AddComponent<Animator>();
        var controller = Build<TutorialAnimController>(("animCtrl", anim), ("headerTxt", new GameObject("h").AddComponent<WelrinorText>()),
            ("descriptionTxt", new GameObject("d").AddComponent<WelrinorText>()));
        anim.SetBool("Play_Tutorial", true);
        // ChangedTutorial turns Play_Tutorial off for a frame and back on, with index 10 and the
        // Cancel a Shot header.
        controller.ChangedTutorial();
        Run(0.02f);
        Assert.False(anim.GetBool("Play_Tutorial"));
        Run(0.02f);
        Assert.True(anim.GetBool("Play_Tutorial"));
        Assert.Equal(10, anim.GetInteger("Tutorial_Index"));
        Assert.Equal("Cancel a Shot", Object.FindObjectsOfType<WelrinorText>().First(t => t.name == "h").Get());
    }

    [Fact]
    public void DisableGameTouchTurnsTouchOffWhileActive()
    {
        var game = Game();
        // Game touch is off while the blocker is active and back on once it is deactivated.
        var blocker = Build<DisableGameTouch>();
        Run(0.05f);
        Assert.False(game.IsGameTouchActive);
        blocker.gameObject.SetActive(false);
        Assert.True(game.IsGameTouchActive);
    }
}
