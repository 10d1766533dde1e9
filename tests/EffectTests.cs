/*
 * Checks the timing of show and close tweens and of the effects built on them. TweenMe and
 * PlaneTweener scale between zero and one. Text, Spine, speech bubble, combo, win and lose, and
 * particle effects open, wait and close themselves, running their callbacks once at the end.
 * Assertions sample state at chosen points of simulated time advanced by Run.
 */
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : EngineTest
{
    [Fact]
    public void TweenMeShowsClosesAndDisablesWithCallbacks()
    {
        var tween = Build<PlaneTweener>(false);
        int shown = 0, closed = 0;
        // Show activates the object at once and scales it from 0 to 1 over about 0.3 s, so it is
        // near 0.5 at 0.15 s.
        tween.Show(() => shown++);
        Assert.True(tween.gameObject.activeSelf);
        Run(0.15f);
        Assert.InRange(tween.transform.localScale.x, 0.3f, 0.7f);
        Run(0.2f);
        Assert.Equal(1, shown);
        Assert.Equal(Vector3.one, tween.transform.localScale);

        // Close scales back to zero but keeps the object active; CloseDisable also deactivates it.
        tween.Close(() => closed++);
        Run(0.35f);
        Assert.Equal(1, closed);
        Assert.Equal(Vector3.zero, tween.transform.localScale);
        Assert.True(tween.gameObject.activeSelf);

        tween.Show();
        Run(0.35f);
        tween.CloseDisable();
        Run(0.35f);
        Assert.False(tween.gameObject.activeSelf);
    }

    [Fact]
    public void CloseDuringShowStopsTheShowAndItsCallback()
    {
        var tween = Build<TweenMe>(false);
        bool shown = false, closed = false;
        tween.Show(() => shown = true);
        Run(0.15f);
        // Closing midway cancels the show tween, so its callback never runs.
        tween.Close(() => closed = true);
        Run(0.5f);
        Assert.False(shown);
        Assert.True(closed);
        Assert.Equal(Vector3.zero, tween.transform.localScale);
    }

    [Fact]
    public void CustomTextEffectShowsTheTextThenClosesAndCallsBackOnce()
    {
        var label = new GameObject("label").AddComponent<TextMeshProUGUI>().gameObject.AddComponent<WelrinorText>();
        var tween = new GameObject("tween").AddComponent<TweenMe>();
        tween.gameObject.SetActive(false);
        var effect = Build<CustomTextEffect>(("text", label), ("tween", tween));
        int called = 0;
        // The text is set at once; the tween stays shown for the 1 s duration, then closes and
        // calls back once.
        effect.Show("Level up", 1f, () => called++);
        Assert.Equal("Level up", label.Get());
        Assert.True(tween.gameObject.activeSelf);
        Run(1.1f);
        Assert.True(tween.gameObject.activeSelf);
        Run(0.5f);
        Assert.Equal(1, called);
        Assert.False(tween.gameObject.activeSelf);
        // The extra 2 s shows the callback is not repeated.
        Run(2f);
        Assert.Equal(1, called);
    }

    [Fact]
    public void TweenSpineControllerLoopsTheAnimationOnceTheShowTweenEnds()
    {
        foreach (bool isUI in new[] { true, false })
        {
            var tween = new GameObject("tween").AddComponent<TweenMe>();
            var graphic = new GameObject("graphic").AddComponent<SkeletonGraphic>();
            var world = new GameObject("world").AddComponent<SkeletonAnimation>();
            Build<TweenSpineController>(("tweenMe", tween), ("isUI", isUI), ("skeletonGraphics", graphic),
                                        ("skeletonAnimation", world), ("animName", "Idle"));
            // No animation plays until the show tween has finished.
            Spine.AnimationState state = isUI ? graphic.AnimationState : world.AnimationState;
            Assert.Null(state.GetCurrent(0));
            Run(0.35f);
            // The state is fetched again after the show, before the Complete handler is attached.
            state = isUI ? graphic.AnimationState : world.AnimationState;
            int loops = 0;
            state.Complete += entry => loops++;
            Run(3f);
            Assert.Equal("Idle", state.GetCurrent(0).animation.name);
            // Idle keeps looping, with three completions in 3 s.
            Assert.Equal(3, loops);
        }
    }

    [Fact]
    public void SpineQueuedAnimationFollowsTheOneBeforeIt()
    {
        var world = Build<SkeletonAnimation>();
        var completed = new System.Collections.Generic.List<string>();
        world.state.Complete += entry => completed.Add(entry.animation.name);
        world.state.SetAnimation(0, "Hit", false);
        // Idle is queued after the non-looping Hit: Hit still plays at 0.5 s, Idle plays by 1.1 s,
        // and only Hit has completed by then.
        world.state.AddAnimation(0, "Idle", true, 0f);
        Run(0.5f);
        Assert.Equal("Hit", world.AnimationName);
        Run(0.6f);
        Assert.Equal("Idle", world.AnimationName);
        Assert.Equal(new[] { "Hit" }, completed);
    }

    [Fact]
    public void SpeechBubbleShowsAnEmoteThenHidesItself()
    {
        var emote = new GameObject("emote").AddComponent<SpriteRenderer>();
        var sprites = new[] { new Sprite(), new Sprite() };
        var bubble = Build<SpeechBubble>(false, ("emotesSprites", sprites), ("emoteRenderer", emote));
        // The bubble's tweener is assigned by name as a TweenMeNonUI on the bubble's own object.
        Set(bubble, "tweenMe", bubble.gameObject.AddComponent<TweenMeNonUI>());
        bubble.Show();
        Assert.True(bubble.gameObject.activeSelf);
        Assert.Contains(emote.sprite, sprites);
        // The bubble stays up at 1.2 s and has hidden itself by 1.6 s.
        Run(1.2f);
        Assert.True(bubble.gameObject.activeSelf);
        Run(0.4f);
        Assert.False(bubble.gameObject.activeSelf);
    }

    [Fact]
    public void ComboShowsOnceInTwelveSecondsAndClosesItself()
    {
        var comboEffect = new GameObject("combo");
        comboEffect.AddComponent<TweenMeNonUI>();
        comboEffect.SetActive(false);
        var count = new GameObject("count").AddComponent<TextMeshProUGUI>();
        var effects = Build<TextEffects>(("comboText", new GameObject("text").AddComponent<TextMeshProUGUI>()),
            ("comboCountText", count), ("comboEffect", comboEffect), ("comboImage", new GameObject("image").AddComponent<Image>()),
            ("comboSprites", new[] { new Sprite() }), ("comboCountColor", new[] { Color.red }),
            ("comboTextOutlineColor", new[] { Color.gray }));
        // The count, its color and its outline come from the single array entries, and the word is
        // one of six.
        effects.Combo(3);
        Assert.Equal("3", count.text);
        Assert.Equal(Color.red, count.color);
        Assert.Equal(Color.gray, effects.comboText.fontMaterial.GetColor(ShaderUtilities.ID_UnderlayColor));
        Assert.Contains(effects.comboText.text, new[] { "Good!", "Cute!", "Wonderful!", "Great!", "Awesome!", "Lovely!" });
        Assert.True(comboEffect.activeSelf);
        // A second combo straight away is ignored, so the count stays 3; the effect closes itself
        // by 3.2 s.
        effects.Combo(4);
        Assert.Equal("3", count.text);
        Run(3.2f);
        Assert.False(comboEffect.activeSelf);
    }

    [Fact]
    public void WinAndGameOverShowTheirEffectThenCallBack()
    {
        var win = new GameObject("win");
        var lose = new GameObject("lose");
        win.SetActive(false);
        lose.SetActive(false);
        var effects = Build<TextEffects>(("winUIEffect", win), ("loseUIEffect", lose));
        bool won = false, over = false;
        // Both effects show at once; game over calls back by 2.1 s and the win by 2.8 s.
        effects.Win(() => won = true);
        effects.GameOver(() => over = true);
        Assert.True(win.activeSelf && lose.activeSelf);
        Run(2.1f);
        Assert.True(over);
        Assert.False(lose.activeSelf);
        Assert.False(won);
        Run(0.7f);
        Assert.True(won);
        Assert.False(win.activeSelf);
    }

    [Fact]
    public void TweenParticlePullsParticlesToTheTargetThenCallsBack()
    {
        var target = new GameObject("target").transform;
        target.position = new Vector3(4, 2, 0);
        var tween = Build<TweenParticle>(false);
        var ps = tween.GetComponent<ParticleSystem>();
        // Two particles are placed, one at the origin and one at (1, 1, 1), before the system is
        // enabled.
        ps.SetParticles(new[] { new ParticleSystem.Particle(), new ParticleSystem.Particle { position = Vector3.one } }, 2);
        tween.gameObject.SetActive(true);
        bool done = false;
        Run(0.1f);
        // A 2 s tween is not done at 1.5 s but is by 2.1 s, leaving every particle on the target.
        tween.Tween(2f, target, () => done = true);
        Run(1.5f);
        Assert.False(done);
        Run(0.6f);
        Assert.True(done);
        var particles = new ParticleSystem.Particle[2];
        Assert.Equal(2, ps.GetParticles(particles));
        Assert.All(particles, p => Assert.Equal(target.position, p.position));

        target.position = Vector3.zero;
        // A 20 s tween with no callback, sampled after 1 s, has moved the particles only partway
        // from (4, 2, 0) toward the origin, with x between 0.5 and 3.5.
        tween.Tween(20f, target, null);
        Run(1f);
        ps.GetParticles(particles);
        Assert.All(particles, p => Assert.InRange(p.position.x, 0.5f, 3.5f));
    }
}
