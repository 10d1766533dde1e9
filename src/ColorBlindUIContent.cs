/*
 * Panel for picking a color-blind mode, with one toggle per ColorBlindMode indexed by the enum's
 * int value, slid between a centre position and hide positions on either side. Show places the
 * current mode's toggle at showPos and the others to the right, fills the info text and records
 * the mode's localized name. Close sends the old and new names as an analytics event and unpauses
 * a paused game. OnToggleUpdate and ChangeEffect write the chosen mode to user settings and then
 * ask ColorBlindController to apply it. Every member except Show assumes WelrinorSetting has an
 * instance.
 */
using UnityEngine;
using Welrinor;
using Google2u;
using rowIds = Google2u.Localization.rowIds;

public class ColorBlindUIContent : MonoBehaviour
{
  [SerializeField]
  Vector2 hidePosLeft;
  [SerializeField]
  Vector2 showPos;
  [SerializeField]
  Vector2 hidePosRight;
  [SerializeField]
  float moveDuration;
  [SerializeField]
  PlaneTweener tweenMe;
  [SerializeField]
  CustomToggle[] toggles;
  [SerializeField]
  WelrinorText infoText;
  /// <summary>
  /// Localized mode name captured in Show; Close sends it next to the current name.
  /// </summary>
  string prevColorBlindMode;
  /// <summary>
  /// Returns the affected colour pair: the ID_RED and ID_GREEN texts joined by a hyphen for deutan
  /// and protan modes, ID_BLUE and ID_YELLOW for tritan modes, and empty for Normal and the
  /// achromatic modes.
  /// </summary>
  string ExtraInfo()
  {
    string extraInfo = string.Empty;
    switch (WelrinorSetting.Instance.userSetting.colorBlindMode)
    {
      case ColorBlindMode.Normal:
        break;

      case ColorBlindMode.Achromatomaly:
        break;

      case ColorBlindMode.Achromatopsia:
        break;

      case ColorBlindMode.Deuteranomaly:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_RED), TextStrings.Get(rowIds.ID_GREEN));
        break;

      case ColorBlindMode.Deuteranopia:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_RED), TextStrings.Get(rowIds.ID_GREEN));
        break;

      case ColorBlindMode.Protanomaly:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_RED), TextStrings.Get(rowIds.ID_GREEN));
        break;

      case ColorBlindMode.Protanopia:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_RED), TextStrings.Get(rowIds.ID_GREEN));
        break;

      case ColorBlindMode.Tritanomaly:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_BLUE), TextStrings.Get(rowIds.ID_YELLOW));
        break;

      case ColorBlindMode.Tritanopia:
        extraInfo = string.Format("{0}-{1}", TextStrings.Get(rowIds.ID_BLUE), TextStrings.Get(rowIds.ID_YELLOW));
        break;
    }

    return extraInfo;
  }

  string ColorBlindName()
  {
    // The Normal text is also the result for any enum value the switch does not list.
    string colorBlindMode = TextStrings.Get(rowIds.ID_NORMAL);
    switch (WelrinorSetting.Instance.userSetting.colorBlindMode)
    {
      case ColorBlindMode.Normal:
        break;

      case ColorBlindMode.Achromatomaly:
        colorBlindMode = TextStrings.Get(rowIds.ID_ACHROMATOMALY);
        break;

      case ColorBlindMode.Achromatopsia:
        colorBlindMode = TextStrings.Get(rowIds.ID_ACHROMATOPSIA);
        break;

      case ColorBlindMode.Deuteranomaly:
        colorBlindMode = TextStrings.Get(rowIds.ID_DEUTERANOMALY);
        break;

      case ColorBlindMode.Deuteranopia:
        colorBlindMode = TextStrings.Get(rowIds.ID_DEUTERANOPIA);
        break;

      case ColorBlindMode.Protanomaly:
        colorBlindMode = TextStrings.Get(rowIds.ID_PROTANOMALY);
        break;

      case ColorBlindMode.Protanopia:
        colorBlindMode = TextStrings.Get(rowIds.ID_PROTANOPIA);
        break;

      case ColorBlindMode.Tritanomaly:
        colorBlindMode = TextStrings.Get(rowIds.ID_TRITANOMALY);
        break;

      case ColorBlindMode.Tritanopia:
        colorBlindMode = TextStrings.Get(rowIds.ID_TRITANOPIA);
        break;
    }

    return colorBlindMode;
  }

  public void Show()
  {
    if (!WelrinorSetting.HasInstance)
      return;

    // Toggle i stands for the mode whose int value is i.
    for (int i = 0; i < toggles.Length; ++i)
    {
      if ((int)WelrinorSetting.Instance.userSetting.colorBlindMode == i)
        ((RectTransform)toggles[i].transform).anchoredPosition = showPos;
      else
        ((RectTransform)toggles[i].transform).anchoredPosition = hidePosRight;
    }

    prevColorBlindMode = ColorBlindName();
    infoText.Set(ExtraInfo());
    tweenMe.Show();
  }

  public void Close()
  {
    if (WelrinorSingletonScene<GameplayController>.HasInstance && WelrinorSingletonScene<GameplayController>.Instance.gamePaused && WelrinorSingletonScene<GameSceneController>.HasInstance)
    {
      WelrinorSingletonScene<GameSceneController>.Instance.PauseGame(false);
    }
    WelrinorGoogleAnalytics.Client.SendEventHit("ColorBlind", prevColorBlindMode, ColorBlindName(), -1, null, null, null, false);
    tweenMe.CloseDisable();
  }

  public void OnToggleUpdate()
  {
    // The first toggle whose state is on wins; if none is on, the setting stays unchanged.
    int index = 0;
    for (; index < toggles.Length; ++index)
    {
      if (toggles[index].toggleState == true)
        break;
    }

    if (index == toggles.Length)
      return;

    WelrinorSetting.Instance.userSetting.colorBlindMode = (ColorBlindMode)index;

    if (WelrinorSingletonSafe<ColorBlindController>.HasInstance)
      WelrinorSingletonSafe<ColorBlindController>.Instance.OnColorblindModeChange();
  }

  public void ChangeEffect(int dir)
  {
    int cIndex = (int)WelrinorSetting.Instance.userSetting.colorBlindMode;
    int nextIndex = cIndex + dir;
    // Wraps around: with 9 toggles, index 0 and dir -1 give -1, which becomes 8; index 8 and dir
    // +1 give 9 % 9 = 0.
    nextIndex = (nextIndex < 0 ? toggles.Length - 1 : nextIndex) % toggles.Length;

    RectTransform cRect = toggles[cIndex].GetComponent<RectTransform>();
    RectTransform nRect = toggles[nextIndex].GetComponent<RectTransform>();

    cRect.anchoredPosition = showPos;
    // The incoming toggle starts on the side opposite the one the outgoing toggle leaves by: for
    // dir < 0 the current toggle exits left and the next enters from the right.
    nRect.anchoredPosition = dir < 0 ? hidePosRight : hidePosLeft;

    LeanTween.value(gameObject, (pos) =>
    {
      cRect.anchoredPosition = pos;
    }, showPos, dir < 0 ? hidePosLeft : hidePosRight, moveDuration);

    LeanTween.value(gameObject, (pos) =>
    {
      nRect.anchoredPosition = pos;
    }, dir < 0 ? hidePosRight : hidePosLeft, showPos, moveDuration).setOnComplete(
    () =>
     {
       // The setting, info text and filter change only when the incoming slide completes, so a
       // call made during the slide still reads the old mode.
       WelrinorSetting.Instance.userSetting.colorBlindMode = (ColorBlindMode)nextIndex;
       infoText.Set(ExtraInfo());

       if (WelrinorSingletonSafe<ColorBlindController>.HasInstance)
         WelrinorSingletonSafe<ColorBlindController>.Instance.OnColorblindModeChange();
     });
  }
}
