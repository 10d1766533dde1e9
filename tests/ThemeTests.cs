/*
 * Checks the theme picker and the pieces it is built from. It covers tabs and their items,
 * browsing, locking and applying character and dragon themes in TabManager, display items with
 * their models and lock state, pack styling, skeleton and sprite lookups by theme, the
 * colour-blind picker and the filter it drives, enum name and boost helpers, and the debug unlock
 * buttons. The Child helper here builds a component with field values and parents it without
 * keeping world position, unlike the name-based helper in the map tests. SetMaxLevel writes the
 * MaxUnlockedLevel pref directly, and the lock checks read that pref.
 */
using System.Linq;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class ThemeTests : EngineTest
{
    static T Child<T>(Component parent, params (string field, object value)[] fields) where T : Component
    {
        T child = Build<T>(fields);
        // Passing false keeps the child's local position and scale as they were built, not
        // adjusted to the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    static void SetMaxLevel(int level) => PlayerPrefs.SetInt("MaxUnlockedLevel", level);

    static SkeletonAnimation Skeleton() => new GameObject("model").AddComponent<SkeletonAnimation>();

    /// <summary>
    /// The MainCamera tag lets Camera.main find this camera.
    /// </summary>
    static GameObject MainCamera() => new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };

    [Fact]
    public void ThemeButtonOpensThePickerAndTabsSwitchTheirItems()
    {
        var ui = Build<ThemeUI>(false);
        Set(ui, "myTweener", ui.gameObject.AddComponent<PlaneTweener>());
        Sprite on = new Sprite(), off = new Sprite();
        // Each tab is given its type, the ThemeUI it reports to, and the sprites for its selected
        // and unselected states.
        TabButton Tab(ThemeUI.TabType type) => Child<TabButton>(ui, ("me", type), ("manager", ui), ("selected", on), ("unselected", off));
        var characters = Tab(ThemeUI.TabType.CHARACTER);
        var dragons = Tab(ThemeUI.TabType.DRAGON);
        characters.gameObject.AddComponent<Image>();
        dragons.gameObject.AddComponent<Image>();
        var characterItem = Child<TabVisibilityItem>(ui, ("me", ThemeUI.TabType.CHARACTER));
        characterItem.gameObject.AddComponent<TweenMe>();
        var dragonItem = Child<TabVisibilityItem>(ui, ("me", ThemeUI.TabType.DRAGON));

        // The theme button logs an analytics event and opens ThemeUI with the character tab
        // selected.
        Click(Build<ThemeButton>());
        Run(0.5f);

        Assert.True(ui.gameObject.activeSelf);
        Assert.Contains(Engine.Log, l => l.StartsWith("Log: Google Analytics: event Button/MapButtonClicked/MapThemeStar"));
        Assert.Same(on, characters.GetComponent<Image>().sprite);
        // The selected tab is drawn at 200 by 150 with the selected sprite; unselected tabs use
        // 175 by 130.
        Assert.Equal(new Vector2(200, 150), characters.GetComponent<RectTransform>().sizeDelta);
        Assert.Same(off, dragons.GetComponent<Image>().sprite);
        Assert.Equal(new Vector2(175, 130), dragons.GetComponent<RectTransform>().sizeDelta);
        Assert.True(characterItem.gameObject.activeSelf);
        Assert.False(dragonItem.gameObject.activeSelf);

        Click(dragons);
        Run(0.5f);
        Assert.Same(on, dragons.GetComponent<Image>().sprite);
        Assert.Equal(new Vector2(175, 130), characters.GetComponent<RectTransform>().sizeDelta);
        // The clicked tab becomes the last sibling, so it draws above the others.
        Assert.Equal(ui.transform.childCount - 1, IndexOf(dragons.transform));
        Assert.False(characterItem.gameObject.activeSelf);
        Assert.True(dragonItem.gameObject.activeSelf);
        Assert.Empty(Errors());
    }

    static int IndexOf(Transform child) =>
        Enumerable.Range(0, child.parent.childCount).First(i => child.parent.GetChild(i) == child);

    static CharacterThemeDisplayItem CharacterItem(Component parent, CharacterTheme theme)
    {
        // Each item has one placement for the theme picker and another for the unlock screen.
        var item = Build<CharacterThemeDisplayItem>(false, ("me", theme),
            ("positionThemeUI", new Vector3(1, 2, 0)), ("scaleThemeUI", Vector3.one * 2),
            ("positionUnlockUI", new Vector3(3, 4, 0)), ("scaleUnlockUI", Vector3.one));
        item.gameObject.AddComponent<TweenMeNonUI>();
        new GameObject("model", typeof(SkeletonAnimation)).transform.SetParent(item.transform, false);
        // A null parent leaves the item at the root; the item is activated only after its model
        // child exists.
        if (parent != null) item.transform.SetParent(parent.transform, false);
        item.gameObject.SetActive(true);
        return item;
    }

    [Fact]
    public void TabManagerBrowsesShowsLocksAndAppliesThemes()
    {
        var models = Build<CharactersUI>();
        var pip = CharacterItem(models, CharacterTheme.PlrCharacter_1);
        var nova = CharacterItem(models, CharacterTheme.PlrCharacter_5);
        var spark = Child<DragonThemeDisplayItem>(models, ("me", EnemyTheme.Minion_First), ("item", Skeleton()));
        Sprite cat = new Sprite();
        var lockedImg = new GameObject("locked").AddComponent<Image>();
        var manager = Build<TabManager>(("lockedImg", lockedImg), ("nameText", new GameObject("name").AddComponent<WelrinorText>()),
            ("lockDesc", new GameObject("desc").AddComponent<WelrinorText>()), ("lockObj", new GameObject("lock")),
            ("selectObj", new GameObject("select")), ("selectedObj", new GameObject("selected")),
            ("characterLockedIcon", new TabManager.CharacterLockedIcons { cat = cat }), ("selectedTab", TabManager.TabType.CHARACTER));

        // The first Next selects the first character, Pip, which is unlocked, so Select is
        // offered; only Pip's item is shown, at its unlock placement.
        manager.Next();
        Assert.Equal("Pip", manager.nameText.Get());
        Assert.True(manager.selectObj.activeSelf);
        Assert.False(manager.lockObj.activeSelf);
        Assert.True(pip.gameObject.activeSelf);
        Assert.False(nova.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 4, 0), pip.transform.localPosition);

        // Nova is locked, so the lock panel shows its unlock level and the character lock icon.
        manager.Next();
        Assert.Equal("Nova", manager.nameText.Get());
        Assert.True(manager.lockObj.activeSelf);
        Assert.Equal("Level 75", manager.lockDesc.Get());
        Assert.Same(cat, lockedImg.sprite);
        Assert.False(pip.gameObject.activeSelf);

        // Three steps back from Nova land on Bolt.
        manager.Prev();
        manager.Prev();
        manager.Prev();
        Assert.Equal("Bolt", manager.nameText.Get());

        manager.selectedTab = TabManager.TabType.DRAGON;
        manager.Next();
        // Selecting on the dragon tab applies the theme to BubbleThemeManager, saves its number
        // under DragonTheme, and marks it as selected.
        manager.SelectClicked();
        Assert.Equal(EnemyTheme.Minion_First, BubbleThemeManager.Instance.dragTheme);
        Assert.Equal(1, PlayerPrefs.GetInt("DragonTheme"));
        Assert.True(manager.selectedObj.activeSelf);
        Assert.True(spark.gameObject.activeSelf);
        Assert.Equal("Spark", manager.nameText.Get());

        manager.selectedTab = TabManager.TabType.BABY_BIRD;
        // A tab with no select action logs an error instead of applying anything.
        manager.SelectClicked();
        Assert.Contains("Error: Unknown tab: BABY_BIRD pressing select button", Engine.Log);
        // Closing hides the shown item.
        manager.Close();
        Assert.False(spark.gameObject.activeSelf);
    }

    [Fact]
    public void DisplayItemsShowModelNameAndLockState()
    {
        // At level 20, Rio, which unlocks at 25, is locked.
        SetMaxLevel(20);
        // The dragon model is loaded from this resource path and instantiated under its item.
        Engine.RegisterResource("CharacterUI/Enemies/Minion_Second", () => new GameObject("Ember", typeof(SkeletonAnimation)));
        var locked = CharacterItem(null, CharacterTheme.PlrCharacter_3);
        // unlockedOnly is set while the item is inactive, so the next enable applies it and the
        // locked item hides.
        locked.gameObject.SetActive(false);
        locked.unlockedOnly = true;
        locked.gameObject.SetActive(true);
        Assert.False(locked.gameObject.activeSelf);
        Assert.Equal("Rio", locked.GetName());
        Assert.Equal(25, locked.GetMyUnlockLevel());

        var pip = CharacterItem(null, CharacterTheme.PlrCharacter_1);
        // Show(true) applies the theme-picker placement: position (1, 2, 0) at scale 2.
        pip.Show(true);
        Assert.Equal(new Vector3(1, 2, 0), pip.transform.localPosition);
        Assert.Equal(Vector3.one * 2, pip.transform.localScale);

        var birdLock = new GameObject("bird lock");
        var bird = Build<BabyBirdThemeDisplayItem>(false, ("me", RescueBirdTheme.FlyAway_Bird_Yellow), ("lockOnlyObj", birdLock),
            ("playDisplayAnim", true));
        bird.gameObject.AddComponent<Animator>();
        bird.gameObject.SetActive(true);
        Assert.True(birdLock.activeSelf);
        // A display bird plays one of these animations.
        Assert.Contains(bird.GetComponent<Animator>().playing, new[] { "Idle", "Happy", "Sad", "Fly_Down" });

        var dragonLock = new GameObject("dragon lock");
        var dragon = Build<DragonThemeDisplayItem>(("me", EnemyTheme.Minion_Second), ("lockOnlyObj", dragonLock), ("unlockedOnly", true));
        Assert.True(dragon.gameObject.activeSelf);
        Assert.False(dragonLock.activeSelf);
        Assert.Equal("Ember(Clone)", dragon.item.name);
        Assert.Same(dragon.transform, dragon.item.transform.parent);

        // The boss is still locked at level 20, so the item hides and only its lock object is
        // shown.
        var boss = Build<DragonThemeDisplayItem>(("me", EnemyTheme.Boss), ("lockOnlyObj", new GameObject("boss lock")), ("unlockedOnly", true));
        Assert.False(boss.gameObject.activeSelf);
        Assert.True(boss.lockOnlyObj.activeSelf);
        Assert.Equal("Dragon Boss", DragonThemeDisplayItem.GetName(EnemyTheme.Boss));
        // An out-of-range theme gives an empty name.
        Assert.Equal(string.Empty, DragonThemeDisplayItem.GetName((EnemyTheme)42));
    }

    [Fact]
    public void PackItemsRestyleForThePackGiven()
    {
        Sprite welcome = new Sprite(), independence = new Sprite();
        var image = Build<PackThemeItem>(("welcome", welcome), ("independence", independence));
        image.gameObject.AddComponent<Image>().color = Color.red;
        // The pack sprite goes into overrideSprite, and the tint is reset to white.
        image.SetTheme(SeasonalPackManager.PackType.INDEPENDENCE);
        Assert.Same(independence, image.GetComponent<Image>().overrideSprite);
        Assert.Equal(Color.white, image.GetComponent<Image>().color);

        // With isColor set, the item tints its Image with the pack colour instead of swapping
        // sprites.
        var tint = Build<PackThemeItem>(("isColor", true), ("premiumCol", Color.black));
        tint.gameObject.AddComponent<Image>();
        tint.SetTheme(SeasonalPackManager.PackType.PREMIUM);
        Assert.Equal(Color.black, tint.GetComponent<Image>().color);

        Material premiumFont = new Material(), christmasFont = new Material();
        var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
        // Builds a controller for a given pack with every option on. Both controllers share one
        // text element, so the last SetTheme decides its font and colour.
        PackThemeUIController Controller(SeasonalPackManager.PackType own) => Build<PackThemeUIController>(
            ("position", true), ("setActive", true), ("setFont", true), ("setFontColor", true), ("uiTheme", own),
            ("pos_premimum", new Vector2(5, 6)), ("pos_christmas", new Vector2(7, 8)), ("textElement", text),
            ("premiumFont", premiumFont), ("christmasFont", christmasFont), ("premiumTextColor", Color.gray), ("christmasTextColor", Color.red));
        var premium = Controller(SeasonalPackManager.PackType.PREMIUM);
        var welcomeOnly = Controller(SeasonalPackManager.PackType.WELCOME);
        premium.gameObject.AddComponent<RectTransform>();
        welcomeOnly.gameObject.AddComponent<RectTransform>();
        premium.SetTheme(SeasonalPackManager.PackType.PREMIUM);
        welcomeOnly.SetTheme(SeasonalPackManager.PackType.PREMIUM);
        Assert.True(premium.gameObject.activeSelf);
        // A controller whose own pack differs from the one given turns itself off.
        Assert.False(welcomeOnly.gameObject.activeSelf);
        Assert.Equal(new Vector2(5, 6), premium.GetComponent<RectTransform>().anchoredPosition);
        Assert.Same(premiumFont, text.fontSharedMaterial);
        Assert.Equal(Color.gray, text.color);

        premium.SetTheme(SeasonalPackManager.PackType.CHRISTMAS);
        Assert.Same(christmasFont, text.fontSharedMaterial);
        Assert.Equal(new Vector2(7, 8), premium.GetComponent<RectTransform>().anchoredPosition);
    }

    [Fact]
    public void SpineLoaderGivesEachThemesDataAndNullOutOfRange()
    {
        // The Xmas flag changes which folder player skeletons load from, so it is reset in the
        // finally block.
        AppConfig.TEST_XMAS = true;
        try
        {
            var pip = new SkeletonDataAsset();
            var ember = new SkeletonDataAsset();
            var pink = new SkeletonDataAsset();
            // Only Pip has an Xmas resource; the Ember resource sits outside any Xmas folder.
            Engine.RegisterResource("Spines/Players/Xmas/Pip", () => pip);
            Engine.RegisterResource("Spines/Enemies/Ember", () => ember);
            var loader = Build<SpineLoader>(("playableCharacterData", new SkeletonDataAsset[2]),
                ("playableCharacterDataPath", new[] { "Players\\Pip", "Players\\Juno" }),
                ("enemyCharacterData", new SkeletonDataAsset[2]), ("enemyCharacterDataPath", new[] { "Enemies/Spark", "Enemies/Ember" }),
                ("rescuableAnimalsData", new[] { pink }));
            Run(0.05f);

            // The backslash path for Pip resolves to the Xmas folder. Juno has no resource, so it
            // gives null. Random and PlrCharacter_3 fall outside the two-entry array.
            Assert.Same(pip, loader.GetSkeletonData(CharacterTheme.PlrCharacter_1));
            Assert.Null(loader.GetSkeletonData(CharacterTheme.PlrCharacter_2));
            Assert.Null(loader.GetSkeletonData(CharacterTheme.Random));
            Assert.Null(loader.GetSkeletonData(CharacterTheme.PlrCharacter_3));
            // Enemy paths load without the Xmas folder: Ember is found and Spark is not.
            Assert.Same(ember, loader.GetSkeletonData(EnemyTheme.Minion_Second));
            Assert.Null(loader.GetSkeletonData(EnemyTheme.MiniBoss));
            // Rescue birds come from their own array, and only the pink one is filled. Animals
            // have no data here.
            Assert.Same(pink, loader.GetSkeletonData(RescueBirdTheme.FlyAway_Bird_Pink));
            Assert.Null(loader.GetSkeletonData(RescueBirdTheme.FlyAway_Bird_Blue));
            Assert.Null(loader.GetSkeletonData(Animals.None));
            Assert.Null(loader.GetSkeletonData(Animals.Bg_Creature_1));
        }
        finally
        {
            AppConfig.TEST_XMAS = false;
        }
    }

    [Fact]
    public void SpriteLoaderGivesEachWorldsButtonSkinAndNoIconOutOfRange()
    {
        var sets = new[] { new SpriteLoader.LevelButtonThemeSet(), new SpriteLoader.LevelButtonThemeSet() };
        Build<ViewManager>(("mapButtonThemeSet", sets));
        Sprite spark = new Sprite();
        var loader = Build<SpriteLoader>(("dragonIcons", new[] { spark }));
        // Button skins switch every 20 levels and wrap around the two sets: 1 to 20 use the first,
        // 21 to 40 the second, and 41 the first again.
        Assert.Same(sets[0], loader.GetLevel(20));
        Assert.Same(sets[1], loader.GetLevel(21));
        Assert.Same(sets[0], loader.GetLevel(41));
        // Dragon icons are indexed by theme; Random and themes past the array's end give null.
        Assert.Same(spark, loader.GetDragonIcon(EnemyTheme.Minion_First));
        Assert.Null(loader.GetDragonIcon(EnemyTheme.Random));
        Assert.Null(loader.GetDragonIcon(EnemyTheme.Minion_Second));
        Assert.Null(loader.GetAnimalIcon(Animals.None));

        var panel = Build<PlaneTweener>(false);
        var themes = Build<BubbleThemeUI>(("myTweener", panel));
        // Close hides the panel once its tween ends, within 0.4 s.
        themes.Show();
        Assert.True(panel.gameObject.activeSelf);
        themes.Close();
        Run(0.4f);
        Assert.False(panel.gameObject.activeSelf);
    }

    /// <summary>
    /// A factory registered as a resource, so the picker can load this content when opened. The
    /// content is built inactive, and its nine toggles match the nine LUTs.
    /// </summary>
    GameObject ColorBlindContent()
    {
        var content = Build<ColorBlindUIContent>(false, ("showPos", Vector2.zero), ("hidePosLeft", new Vector2(-500, 0)),
            ("hidePosRight", new Vector2(500, 0)), ("moveDuration", 0.2f),
            ("infoText", new GameObject("info").AddComponent<WelrinorText>()));
        Set(content, "tweenMe", content.gameObject.AddComponent<PlaneTweener>());
        var toggles = Enumerable.Range(0, 9).Select(i => new GameObject("toggle", typeof(RectTransform), typeof(CustomToggle)).GetComponent<CustomToggle>()).ToArray();
        foreach (var toggle in toggles) toggle.transform.SetParent(content.transform, false);
        Set(content, "toggles", toggles);
        return content.gameObject;
    }

    [Fact]
    public void ColourBlindPickerChangesTheModeAndTheFilterFollowsSceneLoads()
    {
        MainCamera();
        Assert.NotNull(WelrinorSetting.Instance);
        var luts = Enumerable.Range(0, 9).Select(i => (Texture)new Texture2D(1, 1)).ToArray();
        // The controller has one LUT per mode and is kept across scene loads so it can reapply the
        // filter.
        var controller = Build<ColorBlindController>(("amplifyLutTextures", luts));
        Object.DontDestroyOnLoad(controller.gameObject);
        var settings = Build<PlaneTweener>();
        Build<PopupCanvas>(("settingUI", settings));
        Build<ColorBlindUI>();
        Engine.RegisterResource("ColorBlindUIContent[Off]", ColorBlindContent);
        GameObject on = new GameObject("on"), off = new GameObject("off");
        var button = Build<ColorBlindButton>(("activeObj", on), ("inActiveObj", off));
        Assert.False(on.activeSelf);
        Assert.True(off.activeSelf);

        Click(button);
        // Opening the picker shrinks the settings panel to zero scale and shows the loaded
        // content.
        Run(0.5f);
        var content = Object.FindObjectOfType<ColorBlindUIContent>();
        Assert.Equal("ColorBlindUIContent[Off]", content.name);
        Assert.Equal(Vector3.zero, settings.transform.localScale);
        Assert.True(content.gameObject.activeSelf);

        // The mode changes only after the 0.2 s slide: it is still Normal at 0.1 s and has changed
        // by 0.3 s.
        content.ChangeEffect(1);
        Run(0.1f);
        Assert.Equal(ColorBlindMode.Normal, WelrinorSetting.Instance.userSetting.colorBlindMode);
        Run(0.2f);
        Assert.Equal(ColorBlindMode.Achromatomaly, WelrinorSetting.Instance.userSetting.colorBlindMode);
        var effect = Camera.main.GetComponent<AmplifyColorEffect>();
        Assert.True(effect.enabled);
        // The LUT index follows the mode: mode 1 uses luts[1].
        Assert.Same(luts[1], effect.LutTexture);
        Assert.Equal(AmplifyColor.Quality.Mobile, effect.QualityLevel);
        Assert.True(on.activeSelf);

        // Stepping back to Normal turns the effect and the button's on marker off; one more step
        // back wraps to the last mode, Tritanopia.
        content.ChangeEffect(-1);
        Run(0.3f);
        Assert.False(effect.enabled);
        Assert.False(on.activeSelf);
        content.ChangeEffect(-1);
        Run(0.3f);
        Assert.Equal(ColorBlindMode.Tritanopia, WelrinorSetting.Instance.userSetting.colorBlindMode);
        Assert.Equal("Blue-Yellow", Object.FindObjectsOfType<WelrinorText>(true).First(t => t.name == "info").Get());

        var toggles = content.GetComponentsInChildren<CustomToggle>(true);
        // Clicking toggle 4 and calling OnToggleUpdate selects mode 4, Deuteranopia.
        Click(toggles[4]);
        content.OnToggleUpdate();
        Assert.Equal(ColorBlindMode.Deuteranopia, WelrinorSetting.Instance.userSetting.colorBlindMode);

        content.Close();
        // Closing logs the mode held at the start and the mode at the end.
        Assert.Contains(Engine.Log, l => l.StartsWith("Log: Google Analytics: event ColorBlind/Normal/Deuteranopia"));
        // The pause saves the setting, so mode 4 appears in the UserSetting JSON.
        Engine.Pause(true);
        Assert.Contains("\"colorBlindMode\":4", PlayerPrefs.GetString("UserSetting"));

        // Loading a scene with a new main camera gets that camera's filter set to the saved mode's
        // LUT.
        Engine.RegisterScene("Map", () => MainCamera());
        SceneManager.LoadScene("Map");
        effect = Camera.main.GetComponent<AmplifyColorEffect>();
        Assert.Same(luts[4], effect.LutTexture);
        Assert.Empty(Errors());
    }

    [Fact]
    public void ExtensionsNameThingsAndClassifyBoosts()
    {
        Assert.Equal("+5 Balls", BoostType.PlusBalls.GetName());
        Assert.Equal("Stops everything for 10 seconds.", BoostType.Freeze.GetDescription());
        Assert.Equal("Milo", CharacterTheme.PlrCharacter_7.GetName());
        Assert.Equal("Spark", EnemyTheme.Minion_First.GetName());
        Assert.Equal("Blue Bird", Animals.Bg_Creature_1.GetName());
        Assert.Equal("Pink Bird", RescueBirdTheme.FlyAway_Bird_Pink.GetName());

        // Invalid values give an empty name or description, and some of them log an error.
        Assert.Equal(string.Empty, BoostType.Invalid.GetName());
        Assert.Contains("Error: Unknown Boost Get Name: Invalid", Engine.Log);
        Assert.Equal(string.Empty, BoostType.Invalid.GetDescription());
        Assert.Equal(string.Empty, RescueBirdTheme.Bird_DarkGreen_Obsolete.GetName());
        Assert.Contains("Error: GetName baby bird theme: Bird_DarkGreen_Obsolete", Engine.Log);

        // A boost can be in more than one class: Freeze is a pre-level boost, while Snake is a
        // gameplay boost only.
        Assert.True(BoostType.Freeze.IsPreLevelBoost());
        Assert.True(BoostType.Sheild.IsNeverlandBoost());
        Assert.True(BoostType.Snake.IsGameplayBoost());
        Assert.False(BoostType.Snake.IsPreLevelBoost());
        Assert.False(BoostType.Invalid.IsSpecific());
        Assert.False(CharacterTheme.Random.IsSpecific());
        Assert.True(EnemyTheme.Boss.IsSpecific());
        Assert.True(RescueBirdTheme.Attacking_Bird_Second.IsDragonBird());
        Assert.False(RescueBirdTheme.Attacking_Bird_Second.IsFlyBird());
        Assert.True(Animals.Bg_Creature_4.IsSpecific());
        Assert.False(Animals.AniObsolete1.IsSpecific());
    }

    [Fact]
    public void BoostUnlocksOnlyAtItsLevelAndOnlyOnce()
    {
        // Bomb unlocks at level 6. IsUnlocked() is true only while the highest unlocked level
        // equals the unlock level; at level 7 it turns false.
        LevelSelectController.QueuedLevel = 6;
        SetMaxLevel(6);
        Assert.True(BoostType.Bomb.IsUnlocked());
        Assert.False(BoostType.Magic.IsUnlocked());

        SetMaxLevel(7);
        Assert.False(BoostType.Bomb.IsUnlocked());
        // Passing false checks only that the unlock level has been reached, so Bomb still counts
        // at level 7.
        Assert.True(BoostType.Bomb.IsUnlocked(false));
        Assert.True(UnlockManager.Instance.IsUnlocked(BoostType.Bomb));
        Assert.False(UnlockManager.Instance.IsUnlocked(BoostType.Magic));
        Assert.False(UnlockManager.Instance.IsUnlocked(Animals.AniObsolete2));
    }

    [Fact]
    public void TestUnlockButtonsGrantARandomUnlockThroughUnlockUI()
    {
        // UnlockUI gets a tweener and a RectTransform, plus one dragon item for each dragon theme.
        var unlock = Build<UnlockUI>(("nameText", new GameObject("name").AddComponent<WelrinorText>()));
        Set(unlock, "myTweener", unlock.gameObject.AddComponent<PlaneTweener>());
        unlock.gameObject.AddComponent<RectTransform>();
        foreach (EnemyTheme theme in new[] { EnemyTheme.Minion_First, EnemyTheme.Minion_Second, EnemyTheme.Minion_Third, EnemyTheme.MiniBoss, EnemyTheme.Boss })
            Child<DragonThemeDisplayItem>(unlock, ("me", theme), ("item", Skeleton()));
        var photo = Build<PhotoUI>();
        var photoPanel = Build<PlaneTweener>(false);
        photo.myTweener = photoPanel;
        Build<TestUnlockUI>();

        // The Dragon button shows one random dragon in UnlockUI with its name, centred at scale
        // one; the Photo button opens the photo panel.
        GUI.Tap("Dragon");
        GUI.Tap("Photo");
        Run(0.4f);

        var shown = unlock.GetComponentsInChildren<DragonThemeDisplayItem>(true).Where(d => d.gameObject.activeSelf).ToArray();
        Assert.Single(shown);
        Assert.Equal(shown[0].me.GetName(), unlock.nameText.Get());
        Assert.Equal(new Vector2(0.5f, 0.5f), unlock.GetComponent<RectTransform>().pivot);
        Assert.Equal(Vector3.one, unlock.transform.localScale);
        Assert.True(photoPanel.gameObject.activeSelf);

        // The Witches button starts a character theme unlock and hides every dragon item.
        GUI.Tap("Witches");
        Run(0.1f);
        Assert.Contains(Engine.Log, l => l.StartsWith("Log: Unlocking character theme"));
        Assert.All(unlock.GetComponentsInChildren<DragonThemeDisplayItem>(true), d => Assert.False(d.gameObject.activeSelf));
    }
}
