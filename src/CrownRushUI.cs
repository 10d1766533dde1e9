/*
 * Shows crown rush progress in two places: an indicator with the current level number, and the
 * play popup, where level images light up and booster buttons are locked under a crown. Start,
 * Show and OnAcceptClick all go through RefreshUI. RefreshUI calls CrownRushManager's
 * CheckForCrownRush and then shows or hides the indicator by CanShowUI. SetPlayPopup is called
 * separately with whether crown rush is active. It reads the current level from the same manager
 * to pick which of the five level images turn white and which booster slots get the crown and are
 * made non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrownRushUI : EverActivePopup
{
    public WelrinorText CrownRushLevel;
    public GameObject CrownRushIndicator;
    [SerializeField]
    private GameObject PlayPopupStars;
    [SerializeField]
    private GameObject PlayPopupCrownRush;

    /// <summary>
    /// The parent of each selection image is the frame that is shown and hidden. The image itself
    /// only has its sprite swapped to Crown.
    /// </summary>
    [SerializeField]
    private Image SplashSelectionImage;
    [SerializeField]
    private Image ArrowSelectionImage;
    [SerializeField]
    private Image PlusBubbleSelectionImage;

    [SerializeField]
    private Button SplashButton;
    [SerializeField]
    private Button ArrowButton;
    [SerializeField]
    private Button PlusBubbleButton;

    [SerializeField]
    private Sprite Crown;

    /// <summary>
    /// Five step markers in the popup: levels up to the current one are white and the rest black.
    /// For example, level 3 gives white 1 to 3 and black 4 and 5.
    /// </summary>
    [SerializeField]
    private Image Level1;
    [SerializeField]
    private Image Level2;
    [SerializeField]
    private Image Level3;
    [SerializeField]
    private Image Level4;
    [SerializeField]
    private Image Level5;

    // Start is called before the first frame update
    public void Start()
    {
        RefreshUI();
    }

    public void OnAcceptClick()
    {
        // Refreshing before Hide keeps the indicator in step with the manager once the popup
        // closes.
        RefreshUI();
        Hide();
    }

    public void RefreshUI()
    {
        Welrinor.WelrinorSingleton<CrownRushManager>.Instance.CheckForCrownRush();
        if (Welrinor.WelrinorSingleton<CrownRushManager>.Instance.CanShowUI())
        {
            CrownRushIndicator.SetActive(true);
            CrownRushLevel.Set(Welrinor.WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel().ToString());
            Debug.LogError("Crown rush current level :" + Welrinor.WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel());
        }
        else
        {
            CrownRushIndicator.SetActive(false);
        }
    }

    public void SetPlayPopup(bool isCrownRushActive)
    {
        // Exactly one of the two popup panels is active: the crown rush panel while crown rush is
        // on, the stars panel otherwise.
        PlayPopupCrownRush.gameObject.SetActive(isCrownRushActive);
        PlayPopupStars.gameObject.SetActive(!isCrownRushActive);
        // Every level image is reset to black and every booster button to usable first, so only
        // the levels set below end up white and only the slots crowned below are locked; a level
        // outside 1 to 5 leaves all five black.
        SetAllBlack();
        SplashButton.interactable = ArrowButton.interactable = PlusBubbleButton.interactable = true;
        if (isCrownRushActive)
        {
            // All three frames are hidden before the switch, so only the slots crowned for the
            // current level appear again.
            SplashSelectionImage.transform.parent.gameObject.SetActive(false);
            ArrowSelectionImage.transform.parent.gameObject.SetActive(false);
            PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(false);
            // The level is read here from the manager rather than passed in, so the caller only
            // decides on or off.
            switch (Welrinor.WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel())
            {
                // Level 2, for instance, whitens Level1 and Level2, leaves 3 to 5 black, and
                // crowns and locks plus-bubble only.
                case 1:
                    Level1.color = Color.white;
                    // Each level makes plus-bubble unavailable; level 4 adds splash and level 5
                    // adds arrow, so a higher level crowns more slots.
                    PlusBubbleButton.interactable = false;
                    PlusBubbleSelectionImage.sprite = Crown;
                    PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(true);
                    break;
                case 2:
                    Level1.color = Color.white;
                    Level2.color = Color.white;
                    PlusBubbleButton.interactable = false;
                    PlusBubbleSelectionImage.sprite = Crown;
                    PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(true);
                    break;
                case 3:
                    Level1.color = Color.white;
                    Level2.color = Color.white;
                    Level3.color = Color.white;
                    PlusBubbleButton.interactable = false;
                    PlusBubbleSelectionImage.sprite = Crown;
                    PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(true);
                    break;
                case 4:
                    Level1.color = Color.white;
                    Level2.color = Color.white;
                    Level3.color = Color.white;
                    Level4.color = Color.white;
                    SplashSelectionImage.sprite = Crown;
                    SplashSelectionImage.transform.parent.gameObject.SetActive(true);
                    SplashButton.interactable = false;
                    PlusBubbleButton.interactable = false;
                    PlusBubbleSelectionImage.sprite = Crown;
                    PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(true);
                    break;
                case 5:
                    Level1.color = Color.white;
                    Level2.color = Color.white;
                    Level3.color = Color.white;
                    Level4.color = Color.white;
                    Level5.color = Color.white;
                    ArrowSelectionImage.sprite = Crown;
                    ArrowSelectionImage.transform.parent.gameObject.SetActive(true);
                    ArrowButton.interactable = false;
                    PlusBubbleButton.interactable = false;
                    PlusBubbleSelectionImage.sprite = Crown;
                    PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(true);
                    SplashSelectionImage.sprite = Crown;
                    SplashSelectionImage.transform.parent.gameObject.SetActive(true);
                    SplashButton.interactable = false;
                    break;
            }
            
        }
        else
        {
            // The crown rush off branch hides all three selection frames.
            SplashSelectionImage.transform.parent.gameObject.SetActive(false);
            ArrowSelectionImage.transform.parent.gameObject.SetActive(false);
            PlusBubbleSelectionImage.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only colours change and the images stay active, so black marks a level not reached rather
    /// than hiding it.
    /// </summary>
    void SetAllBlack()
    {
        Level1.color = Color.black;
        Level2.color = Color.black;
        Level3.color = Color.black;
        Level4.color = Color.black;
        Level5.color = Color.black;
    }


    /// <summary>
    /// Declared with new, so it runs only through a CrownRushUI reference. A call through an
    /// EverActivePopup reference reaches the base Show alone and skips RefreshUI.
    /// </summary>
    public new void Show()
    {
        base.Show();
        RefreshUI();
    }
}
