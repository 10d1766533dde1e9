/*
 * Plays the in-game combo, win and lose text effects. Combo shows a counter with a random
 * localized praise word. It also uses a random sprite and matching colours, then closes after a
 * delay. Win and GameOver show their effect for a fixed time before hiding it and invoking an
 * optional callback. All delayed calls are tied to this GameObject, so OnDestroy can cancel them
 * together.
 */
using System;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextEffects : MonoBehaviour
{
    public TextMeshProUGUI comboText;
    public TextMeshProUGUI comboCountText;
    [SerializeField] private GameObject winUIEffect;
    [SerializeField] private GameObject loseUIEffect;
    [SerializeField] private GameObject comboEffect;
    [SerializeField] private Image comboImage;
    [SerializeField] private Sprite[] comboSprites;
    [SerializeField] private Color[] comboCountColor;
    [SerializeField] private Color[] comboTextOutlineColor;

    private float prevSpeed;

    /// <summary>
    /// Starting at DateTime.MinValue makes the first Combo call always pass the 12 second check.
    /// </summary>
    private DateTime lastCombo = DateTime.MinValue;

    public void Combo(int counter)
    {
        // Combos within 12 seconds of the last shown one are dropped, not queued. For example,
        // calls at 0 s, 5 s and 13 s show only the first and third.
        if(DateTime.Now.Subtract(lastCombo).TotalSeconds > 12)
        {
            comboCountText.text = counter.ToString();
            comboText.text = TextStrings.Get(Welrinor.WelrinorRandom.pickRandom(
                                                 Localization.rowIds.ID_GOOD,
                                                 Localization.rowIds.ID_CUTE,
                                                 Localization.rowIds.ID_WONDERFUL,
                                                 Localization.rowIds.ID_GREAT,
                                                 Localization.rowIds.ID_AWESOME,
                                                 Localization.rowIds.ID_LOVABLE
                                                 ));

            lastCombo = DateTime.Now;

            // The same random index picks the sprite, the count colour and the underlay colour.
            // comboSprites must therefore be non-empty, and both colour arrays at least as long.
            var randomIndex = UnityEngine.Random.Range(0, comboSprites.Length);
            comboImage.sprite = comboSprites[randomIndex];
            comboCountText.color = comboCountColor[randomIndex];
            comboText.fontMaterial.SetColor(ShaderUtilities.ID_UnderlayColor,
                                            comboTextOutlineColor[randomIndex]);
            // Mesh padding is recalculated after changing the underlay colour on the font
            // material.
            comboText.UpdateMeshPadding();
            comboEffect.gameObject.SetActive(true);
            // setUseEstimatedTime makes this close timer use LeanTween's estimated real time
            // rather than scaled game time.
            LeanTween.delayedCall(gameObject, 2.8f, () =>
            {
                comboEffect.GetComponent<TweenMeNonUI>().CloseDisable();
            }).setUseEstimatedTime(true);
        }
    }

    public void GameOver(Action onCompletion = null)
    {
        loseUIEffect.SetActive(true);
        // The lose effect stays for 2 seconds before it is hidden and the callback runs. The
        // callback may be null.
        LeanTween.delayedCall(gameObject, 2f, () =>
        {
            loseUIEffect.SetActive(false);
            if(onCompletion != null)
                onCompletion();
        });
    }

    public void Win(Action onCompletion = null)
    {
        winUIEffect.SetActive(true);
        // The win effect stays for 2.75 seconds, then hides and runs the optional callback.
        LeanTween.delayedCall(gameObject, 2.75f, () =>
        {
            winUIEffect.SetActive(false);
            if(onCompletion != null)
                onCompletion();
        });
    }

    private void OnDestroy()
    {
        // Cancels pending delayed calls so none of them touch destroyed objects.
        LeanTween.cancel(gameObject);
    }
}
