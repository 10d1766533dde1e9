/*
 * Pops up a bubble with a random emote sprite and hides it after VISIBLE_DELAY seconds. Show
 * activates the object, picks the sprite, and starts the show tween plus a Delay coroutine that
 * calls Hide; disabling the object stops that coroutine.
 */
using Welrinor;
using System.Collections;
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{

    [SerializeField]
    private TweenMeNonUI tweenMe;
    [SerializeField]
    private Sprite[] emotesSprites;
    [SerializeField]
    private SpriteRenderer emoteRenderer;

    public const float VISIBLE_DELAY = 1.2f;

    public void Show()
    {
        gameObject.SetActive(true);
        emoteRenderer.sprite = WelrinorRandom.pickRandom<Sprite>(emotesSprites);
        tweenMe.Show();
        // Each Show starts its own Delay, so an earlier one still running calls Hide on its own
        // schedule.
        StartCoroutine(Delay());
    }

    public void Hide()
    {
        tweenMe.CloseDisable();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(VISIBLE_DELAY);
        Hide();
    }
}
