/*
 * Keeps this object active only while the current language is English. It checks again on each
 * language change and whenever it is enabled.
 */
using UnityEngine;
using Welrinor;

public class EnglishOnly : MonoBehaviour
{
    void Awake()
    {
        TextStrings.LanguageChanged += Refresh;
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    private void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        if (WelrinorSingleton<TextStrings>.HasInstance && this != null)
        {
            gameObject.SetActive(WelrinorSingleton<TextStrings>.Instance.IsEnglish());
        }
    }
}
