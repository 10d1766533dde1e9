/*
 * Applies the color-blind filter to the main camera on every scene load and whenever asked. For
 * Normal mode or a mode with no LUT texture it disables any AmplifyColorEffect on Camera.main.
 * Otherwise it adds the effect if missing and sets the LUT indexed by the mode's enum value.
 * Either way it raises _OnColorModeChange so listeners such as ColorBlindButton refresh.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.SceneManagement;

public class ColorBlindController : WelrinorSingletonSafe<ColorBlindController>
{
  public delegate void OnColorModeChange();
  /// <summary>
  /// Starts with an empty handler, so raising it with no subscribers does not throw.
  /// </summary>
  public event OnColorModeChange _OnColorModeChange = () => { };

  [SerializeField]
  bool useMainCamera = true;
  [SerializeField]
  Texture[] amplifyLutTextures;
  AmplifyColorEffect amplifyColorEffect;
  protected override void Awake()
  {
    base.Awake();
    // Removing before adding keeps a repeated Awake from registering twice.
    SceneManager.sceneLoaded -= OnSceneLoaded;
    SceneManager.sceneLoaded += OnSceneLoaded;
  }

  void OnDestroy()
  {
    SceneManager.sceneLoaded -= OnSceneLoaded;
  }

  void OnSceneLoaded(Scene loadedScene, LoadSceneMode loadSceneMode)
  {
    OnColorblindModeChange();
  }

  public void OnColorblindModeChange()
  {
    amplifyColorEffect = Camera.main.gameObject.GetComponent<AmplifyColorEffect>();

    // The mode's int value indexes amplifyLutTextures; for example, with 5 textures, mode value 6
    // falls back to the disabled path.
    if (!WelrinorSetting.HasInstance ||
      WelrinorSetting.Instance.userSetting.colorBlindMode == ColorBlindMode.Normal ||
      (int)WelrinorSetting.Instance.userSetting.colorBlindMode >= amplifyLutTextures.Length)
    {
      if (amplifyColorEffect != null)
        amplifyColorEffect.enabled = false;

      _OnColorModeChange();
      return;
    }

    // With useMainCamera false, nothing is added or changed here and only the event is raised.
    if (useMainCamera)
    {
      if (amplifyColorEffect == null)
      {
        amplifyColorEffect = Camera.main.gameObject.AddComponent<AmplifyColorEffect>();
      }

      amplifyColorEffect.enabled = true;
      amplifyColorEffect.QualityLevel = AmplifyColor.Quality.Mobile;
      amplifyColorEffect.LutTexture = amplifyLutTextures[(int)WelrinorSetting.Instance.userSetting.colorBlindMode];
    }

    _OnColorModeChange();
  }

}
