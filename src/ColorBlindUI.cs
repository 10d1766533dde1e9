/*
 * Closes the settings popup and shows the color-blind panel, loading its prefab from Resources on
 * first use and parenting it under this object.
 */
using UnityEngine;
using Welrinor;

public class ColorBlindUI : WelrinorSingletonSafe<ColorBlindUI>
{
  [SerializeField]
  ColorBlindUIContent content;
  string resourceName = "ColorBlindUIContent[Off]";

  public void Show()
  {
    WelrinorSingletonSafe<PopupCanvas>.Instance.settingUI.Close();
    Check();
  }
  void Check()
  {
    if (content == null)
    {
      var obj = Instantiate(Resources.Load(resourceName)) as GameObject;
      obj.transform.SetParent(transform, false);
      obj.name = resourceName;
      content = obj.GetComponent<ColorBlindUIContent>();
    }

    content.Show();
  }
}
