/*
 * Switches between two icons according to whether the user's color-blind mode is Normal. It
 * refreshes whenever ColorBlindController raises its mode-change event, and on click it opens
 * ColorBlindUI.
 */
using UnityEngine;
using Welrinor;

public class ColorBlindButton : WelrinorButtonInteractable
{
  [SerializeField]
  GameObject activeObj;
  [SerializeField]
  GameObject inActiveObj;

  protected override void OnEnable()
  {
    base.OnEnable();
    Check();
    if (WelrinorSingletonSafe<ColorBlindController>.HasInstance)
    {
      // The handler is removed before it is added, so repeated enables leave exactly one
      // subscription.
      WelrinorSingletonSafe<ColorBlindController>.Instance._OnColorModeChange -= _OnColorModeChange;
      WelrinorSingletonSafe<ColorBlindController>.Instance._OnColorModeChange += _OnColorModeChange;
    }
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    if (WelrinorSingletonSafe<ColorBlindController>.HasInstance)
    {
      // Unsubscribing here keeps a disabled button from reacting to mode changes.
      WelrinorSingletonSafe<ColorBlindController>.Instance._OnColorModeChange -= _OnColorModeChange;
    }
  }

  void _OnColorModeChange()
  {
    Check();
  }

  void Check()
  {
    // With no WelrinorSetting, both icons are hidden.
    activeObj.SetActive(WelrinorSetting.HasInstance && WelrinorSetting.Instance.userSetting.colorBlindMode != ColorBlindMode.Normal);
    inActiveObj.SetActive(WelrinorSetting.HasInstance && WelrinorSetting.Instance.userSetting.colorBlindMode == ColorBlindMode.Normal);
  }

  protected override void OnClick()
  {
    base.OnClick();
    WelrinorSingletonSafe<ColorBlindUI>.Instance.Show();
  }
}
