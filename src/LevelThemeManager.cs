/*
 * Applies the background and music for the current level's region. OnEnable resolves the region
 * index through UnlockManager. It falls back to 0 when the index is negative, picks a random index
 * in TEST builds, and calls Activate after a short coroutine delay. Activate picks a view entry,
 * fills empty sprite or music names with defaults, sets all three top backgrounds from the asset
 * bundle manager and plays the clip.
 */
using System;
using System.Collections;
using Welrinor;
using UnityEngine;

public class LevelThemeManager : MonoBehaviour
{
    private const string DEFAULT_BG = "upper-beach";
    private const string DEFAULT_PIPE = "upper-beach-pipe";
    private const string DEFAULT_CLIP = "Farm12";

    public SpriteRenderer[] topBgs;
    public SpriteRenderer[] walls;

    private Color gray = new Color(0.1f, 0.1f, 0.1f, 0.6f);
    private Color black = new Color(0.1f, 0.1f, 0.1f, 1);
    private Color white = Color.white;
    private Color blue = Color.blue;

    public GameViewLoop[] views
    {
        get { return WelrinorSingletonSafe<ViewManager>.Instance.gameViewsLoop; }
    }

    private void OnEnable()
    {
        int index = WelrinorSingleton<UnlockManager>.Instance.GetMyRegion(GlobalData.GetCurrentLevel());
        
        if (index< 0)
        {
            WelrinorLog.Error("Invalid Index: " + index + " for level : " + GlobalData.GetCurrentLevel(), null);
            index = 0;
        }
        
        if (AppConfig.TEST)
        {
            index = UnityEngine.Random.Range(0, this.views.Length);
        }
        
        // Runs Activate from a coroutine 0.01 s later, not inside OnEnable itself.
        DelayCall(.01f, () =>
        {
            this.Activate(index);
        });
    }

    public void Activate(int index)
    {
        // A negative index gets the default beach background from ResourceLoader and no music
        // change.
        if (index < 0)
        {
            WelrinorLog.Error("Invalid index to activate: " + index, null);
            this.topBgs[0].sprite = ResourceLoader.Instance.GetSprite(DEFAULT_BG, false);
            this.topBgs[1].sprite = ResourceLoader.Instance.GetSprite(DEFAULT_BG, false);
            this.topBgs[2].sprite = ResourceLoader.Instance.GetSprite(DEFAULT_BG, false);
            return;
        }

        // The modulo wraps indexes past the end; for example, index 7 with 5 views uses entry 2.
        var data = this.views[index % this.views.Length];

        if (String.IsNullOrEmpty(data.bgSprite))
        {
            WelrinorLog.Error("Top bg name is empty: " + index, null);
            // The default name is assigned into the view entry itself, not into a local copy.
            data.bgSprite = DEFAULT_BG;
        }

        if (String.IsNullOrEmpty(data.bgMusic))
        {
            WelrinorLog.Error("Top bg clip name is empty: " + index, null);
            data.bgMusic = DEFAULT_CLIP;
        }

        // A failure while loading sprites is logged and the music step below still runs.
        try
        {
            this.topBgs[0].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(data.bgSprite);
            this.topBgs[1].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(data.bgSprite);
            this.topBgs[2].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(data.bgSprite);
        }
        catch (Exception e)
        {
			WelrinorLog.Error(e.Message, null);
        }

        AudioClip clip = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameMusic(data.bgMusic);
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayGameClip(clip);
    }

    public void Set(Sprite top, Sprite bottom, Sprite pipe)
    {
        this.topBgs[0].sprite = top;
        this.topBgs[1].sprite = top;
        this.topBgs[2].sprite = top;
    }
    
    
    private void DelayCall(float delay, Action onComplete)
    {
        StartCoroutine(_DelayCall(delay, onComplete));
    }

    /// <summary>
    /// Waits in scaled game time before invoking the callback.
    /// </summary>
    private IEnumerator _DelayCall(float delay, Action onComplete)
    {
        yield return new WaitForSeconds(delay);
        onComplete();
    }
}
