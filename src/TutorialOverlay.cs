/*
 * Tutorial highlight overlay kept across scene loads and reached through the static Instance. Show
 * places the normal or large panel at a position, points that panel's DuplicateButton at the real
 * button, and adds a click handler that hides the panel and cancels delayed calls on this object.
 * It also sets the panel's fullscreen button. Hide turns off whichever panel Show opened last and
 * cancels any pending auto-fire.
 */
using UnityEngine;
using Welrinor;

public class TutorialOverlay : MonoBehaviour
{
  /// <summary>
  /// Null until Start runs; the overlay that starts last becomes the instance.
  /// </summary>
  public static TutorialOverlay Instance;

  const float AUTO_CLICK_FIRE_DURATION = 10f;
  [SerializeField]
  DuplicateButton duplicateBtn;
  [SerializeField]
  DuplicateButton duplicateBtnLarge;
  [SerializeField]
  GameObject tutorialPanel;
  [SerializeField]
  GameObject tutorialPanelLarge;
  [SerializeField]
  GameObject fullscreenBtn;
  [SerializeField]
  GameObject fullscreenBtnLarge;
  /// <summary>
  /// Remembered by Show so Hide knows which panel to turn off.
  /// </summary>
  GameObject lastActiveOverlay;


  void Start()
  {
    Instance = this;
    DontDestroyOnLoad(this);
  }

  public void Show(Vector3 position, WelrinorButtonInteractable button, bool large = false, bool fullScreenButton = false, bool autoFire = false)
  {
    // Both duplicates are cleared first, so only the panel being shown points at a button.
    duplicateBtn.dupButton = null;
    duplicateBtnLarge.dupButton = null;
    if (!large)
    {
      lastActiveOverlay = tutorialPanel;
      tutorialPanel.transform.position = position;
      tutorialPanel.SetActive(true);

      duplicateBtn.dupButton = button;
      duplicateBtn.AddOnClick(() =>
      {
        tutorialPanel.SetActive(false);
        LeanTween.cancel(gameObject);
      });
      fullscreenBtn.SetActive(fullScreenButton);
    }
    else
    {
      lastActiveOverlay = tutorialPanelLarge;
      tutorialPanelLarge.transform.position = position;
      tutorialPanelLarge.SetActive(true);

      duplicateBtnLarge.dupButton = button;
      duplicateBtnLarge.AddOnClick(() =>
      {
        tutorialPanelLarge.SetActive(false);
        LeanTween.cancel(gameObject);
      });
      fullscreenBtnLarge.SetActive(fullScreenButton);
    }

    // After 10 seconds the chosen duplicate button's click is fired, unless it was clicked or the
    // overlay hidden before.
    if (autoFire)
      LeanTween.delayedCall(gameObject, AUTO_CLICK_FIRE_DURATION, () =>
      {
        (large ? duplicateBtnLarge : duplicateBtn).FireClick();
      });
  }

  public void Hide()
  {
    if (lastActiveOverlay != null && lastActiveOverlay.activeSelf)
      lastActiveOverlay.SetActive(false);
    LeanTween.cancel(gameObject);
  }
}
