/*
 * Runs a popup that steps through two texts, a description then a title. Show tweens the panel in
 * and then calls UpdateInfo once; each press of the next button calls it again. UpdateInfo asks
 * AnimatedText to advance and drives the animator to match. When AnimatedText reports the end, the
 * bubble is hidden, the button is relabelled, and the panel tweens out and destroys itself.
 */
using Google2u;
using Welrinor;
using UnityEngine;

public class GameUpdateUI : MonoBehaviour
{
    [SerializeField]
    private PlaneTweener tweenMe = null;

    [SerializeField]
    private WelrinorText titleTxt = null;

    [SerializeField]
    private Animator animCtrl = null;

    [SerializeField]
    private WelrinorButtonInteractable nextButton = null;

    [SerializeField]
    private AnimatedText animatedText = null;

    [SerializeField]
    private GameObject speechBubble = null;

    /// <summary>
    /// Starts at -1 so the first UpdateInfo, made when the show tween ends, advances to string 0.
    /// AnimatedText changes it by reference.
    /// </summary>
    private int txtIndex = -1;

    public void Initialize()
    {
        this.nextButton.gameObject.SetActive(false);
        var txtArray = new string[] { };        
        this.nextButton.AddOnClick(this.UpdateInfo);
        txtArray = new string[] {
                    TextStrings.Get(Google2u.Localization.rowIds.ID_TUTORIAL_REBOUND_DESCRIPTION),
                    TextStrings.Get(Google2u.Localization.rowIds.ID_TUTORIAL_REBOUND_TITLE)
                };
        this.animatedText.Initialize(txtArray);
    }

    public void Show()
    {
        this.Initialize();
        tweenMe.Show(() =>
        {
            this.nextButton.gameObject.SetActive(true);
            this.speechBubble.SetActive(true);
            UpdateInfo();
        });
    }

    public void Close()
    {
        tweenMe.Close(() =>
        {
            Destroy(gameObject);
        });
    }

    public void UpdateInfo()
    {
        if (!this.animatedText.UpdateText(ref this.txtIndex))
        {
            // The animator gets the current index as "update" and fires "change", even on presses
            // that only finish a typing tween.
            animCtrl.SetInteger("update", this.txtIndex);
            animCtrl.SetTrigger("change");
        }
        else
        {
            this.speechBubble.SetActive(false);
            this.nextButton.GetComponentInChildren<G2UText>().Set(TextStrings.Get(Google2u.Localization.rowIds.ID_EXIT));
            Close();
        }
    }
}
