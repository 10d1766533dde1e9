/*
 * Drives single components one at a time through the EngineTest helpers. Build creates a component
 * with named field values, Set assigns a field by name, Run advances simulated time in seconds and
 * Engine.Step runs one frame. Several tests touch shared state, such as Time.timeScale,
 * PlayerPrefs and the WelrinorEscape singleton, so each one sets up what it reads before asserting
 * on active state, sprites, text or counters.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Welrinor;
using Xunit;

public class ComponentTests : EngineTest
{
    [Fact]
    public void DelayedEnableShowsTargetsAfterTheDelayAndHidesThemOnDisable()
    {
        // The same timing is checked both with and without LeanTween, so both delay paths must
        // enable the targets at one second and not before.
        foreach (bool useLeanTween in new[] { true, false })
        {
            var target = new GameObject("target");
            var delayed = Build<DelayedEnable>(("delay", 1f), ("toEnable", new[] { target }), ("useLeanTween", useLeanTween));
            Assert.False(target.activeSelf);
            // At 0.9 s the 1 s delay has not elapsed; the next 0.2 s, reaching 1.1 s, crosses it.
            Run(0.9f);
            Assert.False(target.activeSelf);
            Run(0.2f);
            Assert.True(target.activeSelf);

            // Disabling the component's object hides the targets at once, and the later 2 s run
            // shows that no pending delay turns them back on.
            delayed.gameObject.SetActive(false);
            Assert.False(target.activeSelf);
            Run(2f);
            Assert.False(target.activeSelf);
        }
    }

    [Fact]
    public void DelayedAnimatorRestartsAnimatorsAfterTheDelay()
    {
        var animator = new GameObject("bird").AddComponent<Animator>();
        Build<DelayedAnimator>(("animators", new[] { animator }), ("delay", 1f));
        // Building the component turns its animators off until the delay has passed.
        Assert.False(animator.enabled);
        Run(1.1f);
        Assert.True(animator.enabled);
        Assert.True(animator.gameObject.activeSelf);
    }

    [Fact]
    public void ShakeJittersAroundTheStartOnlyWhileShaking()
    {
        var go = new GameObject("panel", typeof(RectTransform));
        // The object stays inactive while factor and the start position are set, so both are in
        // place before the component's first enable.
        go.SetActive(false);
        var shake = go.AddComponent<ShakeEffectUI>();
        Set(shake, "factor", 5f);
        ((RectTransform)go.transform).anchoredPosition3D = new Vector3(10, 10, 0);
        go.SetActive(true);
        Run(0.1f);
        // With shake off, the position stays exactly at the start.
        Assert.Equal(new Vector3(10, 10, 0), go.transform.localPosition);

        shake.shake = true;
        var seen = new HashSet<Vector3>();
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            // Each shaking frame stays within factor, 5 units, of the start, and the set of seen
            // positions shows the panel really moves.
            Assert.InRange(Vector3.Distance(go.transform.localPosition, new Vector3(10, 10, 0)), 0f, 5f);
            seen.Add(go.transform.localPosition);
        }
        Assert.True(seen.Count > 1);
    }

    [Fact]
    public void StopTimeStopsGameTimeWhileActive()
    {
        var stop = Build<StopTime>();
        // Building the component is enough to set the global time scale to zero, and disabling its
        // object restores 1; any other test reading Time.timeScale depends on this being undone.
        Assert.Equal(0f, Time.timeScale);
        stop.gameObject.SetActive(false);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AnimatedTextTypesEachPageAndTapsThrough()
    {
        var text = new GameObject("text").AddComponent<WelrinorText>();
        var animated = Build<AnimatedText>(("welrinorText", text));
        animated.Initialize(new[] { "Hello there", "Second", "Last" });
        // index starts at -1 and UpdateText advances it, so the first call starts page 0.
        int index = -1;

        // UpdateText returns false while pages remain and true once the dialogue is over.
        Assert.False(animated.UpdateText(ref index));
        Run(0.6f);
        // After 0.6 s only part of the 11-character first page has been typed.
        Assert.InRange(text.Get().Length, 1, 10);
        // A tap while typing completes the page.
        Assert.False(animated.UpdateText(ref index));
        Assert.Equal("Hello there", text.Get());
        Assert.Equal(0, index);

        // This tap moves on to the second page, which has finished typing by 1.2 s.
        animated.UpdateText(ref index);
        Run(1.2f);
        Assert.Equal("Second", text.Get());
        // The last page appears at once; the tap after it ends the dialogue.
        Assert.False(animated.UpdateText(ref index));
        Assert.Equal("Last", text.Get());
        // Once the dialogue has ended, further taps keep returning true.
        Assert.True(animated.UpdateText(ref index));
        Assert.True(animated.UpdateText(ref index));
    }

    [Fact]
    public void AnimatedResourceImagesCyclesTheSprites()
    {
        // Built inactive, so resourcePath and fileNames are set before the component first runs.
        var images = Build<AnimatedResourceImages>(false);
        images.gameObject.AddComponent<Image>();
        images.resourcePath = "Anim/";
        images.fileNames = new[] { "a", "b" };
        images.gameObject.SetActive(true);
        var image = images.GetComponent<Image>();
        Assert.Equal("a", image.overrideSprite.name);
        // The sprite switches about every half second: b by 0.55 s, back to a by 1.05 s.
        Run(0.55f);
        Assert.Equal("b", image.overrideSprite.name);
        Run(0.5f);
        Assert.Equal("a", image.overrideSprite.name);
        // Cached: the same sprite object comes back.
        Assert.Same(ResourceLoader.Instance.GetSprite("Anim/a", true), image.overrideSprite);
    }

    [Fact]
    public void DuplicateImageFollowsTheReferenceSprite()
    {
        var reference = new GameObject("ref").AddComponent<Image>();
        reference.sprite = new Sprite { name = "one" };
        var copy = Build<DuplicateImage>(("referenceImage", reference));
        Assert.Equal("one", copy.GetComponent<Image>().sprite.name);
        reference.sprite = new Sprite { name = "two" };
        // The copy picks up a changed reference sprite within one frame.
        Engine.Step();
        Assert.Equal("two", copy.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void LayoutSpacingFollowsTheGroupWidth()
    {
        var row = new GameObject("row").AddComponent<HorizontalLayoutGroup>();
        ((RectTransform)row.transform).sizeDelta = new Vector2(600, 100);
        Build<DynamicLayoutSpacing>(("layoutGroup", row));
        Engine.Step();
        // A horizontal group's spacing is -0.009 times its width: -5.4 for a width of 600.
        Assert.Equal(-0.009f * 600, row.spacing, 3);

        var grid = new GameObject("grid").AddComponent<GridLayoutGroup>();
        ((RectTransform)grid.transform).sizeDelta = new Vector2(1000, 100);
        Build<DynamicLayoutSpacing>(("layoutGroup", grid), ("isGridLayout", true));
        Engine.Step();
        // A grid gets a width-based x spacing, 40 for a width of 1000, and zero y spacing.
        Assert.Equal(new Vector2(40, 0), grid.spacing);
    }

    [Fact]
    public void PressedButtonHidesItsObjectsUntilReleased()
    {
        var button = new GameObject("button").AddComponent<Button>();
        var shadow = new GameObject("shadow");
        var pressed = new Sprite();
        Build<PressedEffectController>(("selectable", button), ("disableObjects", new List<GameObject> { shadow }), ("pressedSprite", pressed));
        // After one frame the button uses sprite swapping with the given pressed sprite, and an
        // EventTrigger exists for the steps below.
        Engine.Step();
        Assert.Equal(Selectable.Transition.SpriteSwap, button.transition);
        Assert.Same(pressed, button.spriteState.pressedSprite);

        var trigger = Object.FindObjectOfType<EventTrigger>();
        // Pointer down hides the listed objects and pointer up shows them again; a click on its
        // own leaves them shown.
        trigger.OnPointerDown(new PointerEventData());
        Assert.False(shadow.activeSelf);
        trigger.OnPointerUp(new PointerEventData());
        Assert.True(shadow.activeSelf);
        trigger.triggers.Single(e => e.eventID == EventTriggerType.PointerClick).callback.Invoke(new PointerEventData());
        Assert.True(shadow.activeSelf);
    }

    [Fact]
    public void PressedEffectWithoutSelectableDoesNothing()
    {
        var shadow = new GameObject("shadow");
        var controller = Build<PressedEffectController>(("disableObjects", new List<GameObject> { shadow }));
        Engine.Step();
        // Without a selectable, no EventTrigger is added and an error line is logged instead.
        Assert.Null(controller.GetComponent<EventTrigger>());
        Assert.Contains("Log: Error not able to intract with it", Engine.Log);
    }

    [Fact]
    public void AnimalsAreHiddenWhenTheSettingIsOff()
    {
        // The setting is read from PlayerPrefs as JSON under the UserSetting key.
        PlayerPrefs.SetString("UserSetting", "{\"animalOn\":false}");
        var animal = Build<AnimalSettingVisibility>();
        Engine.Step();
        Assert.False(animal.gameObject.activeSelf);
    }

    [Fact]
    public void CamVisibilityReportsOnItsFirstCheckAndOnChanges()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var item = Build<MyCamVisibility>();
        int changes = 0;
        item.VisibilityChanged += () => changes++;
        // No change is reported after the first frame; after the second it has been reported once,
        // with the item in view of the main camera.
        Engine.Step();
        Assert.Equal(0, changes);
        Engine.Step();
        Assert.Equal(1, changes);
        Assert.True(item.isVisbile);

        // A check with nothing moved raises no event, while moving the item to y 20 makes it not
        // visible and raises a second one.
        item.Check();
        Assert.Equal(1, changes);
        item.transform.position = new Vector3(0, 20, 0);
        item.Check();
        Assert.Equal(2, changes);
        Assert.False(item.isVisbile);
    }

    [Fact]
    public void StreamLifetimeFollowsTheScreenResolution()
    {
        var go = new GameObject("stream");
        // Kept inactive so both lifetime bounds are set before the stream controller first runs.
        go.SetActive(false);
        var particles = go.AddComponent<ParticleSystem>();
        var stream = go.AddComponent<StreamController>();
        Set(stream, "maxStartLifeTime", 4f);
        Set(stream, "minStartLifeTime", 2f);
        go.SetActive(true);
        // 1920 pixels lie halfway between a low and a high resolution screen.
        Assert.Equal(3f, particles.startLifetime, 3);
    }

    /// <summary>
    /// Counts calls to Escaped, so the test can see whether an escape press reached it.
    /// </summary>
    class BackHandler : IEscape
    {
        public int escaped;
        void IEscape.Escaped() => escaped++;
    }

    [Fact]
    public void EscapeDoesNothingWhileDisableWelrinorEscapeIsEnabled()
    {
        var popup = new BackHandler();
        // The handler is added to the shared escape singleton and stays registered for every later
        // press in this test.
        WelrinorEscape.Instance.Add(popup);
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(1, popup.escaped);

        // While an enabled DisableWelrinorEscape exists, the press is swallowed; disabling that
        // component restores delivery.
        var blocker = Build<DisableWelrinorEscape>();
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(1, popup.escaped);

        blocker.enabled = false;
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(2, popup.escaped);
    }

    [Fact]
    public void ComponentsWithNoBodyAttach()
    {
        var go = new GameObject("tools");
        go.AddComponent<EditoErrorCheck>();
        go.AddComponent<EditoLevelsDifficultyFixer>();
        go.AddComponent<EditoThemeTester>();
        go.AddComponent<EditoValidateLevelDuplicates>();
        go.AddComponent<EditoVerifyBirdCounting>();
        go.AddComponent<EditorLoader>();
        go.AddComponent<SpriteLoaderEditor>();
        go.AddComponent<DebugConsoleManager>();
        go.AddComponent<TestDalmelixAPI>();
        Run(0.1f);
        // The nine added components plus the object's own Transform make ten.
        Assert.Equal(10, go.GetComponents<Component>().Length);
        // EditoThemeTester is exposed as Instance once it is added.
        Assert.Same(go.GetComponent<EditoThemeTester>(), EditoThemeTester.Instance);
        // None of the components logs an error during 0.1 s of frames.
        Assert.Empty(Errors());
    }
}
