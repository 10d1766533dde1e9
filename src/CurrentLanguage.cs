/*
 * Label that shows TextStrings' LanguageValue, set at Start and again on every LanguageChanged
 * until the object is destroyed.
 */
using UnityEngine;
using Welrinor;

public class CurrentLanguage : WelrinorText
{
    // Use this for initialization
    void Start()
    {
        TextStrings.LanguageChanged += Refresh;
        Refresh();
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    void Refresh()
    {
        Set(WelrinorSingleton<TextStrings>.Instance.LanguageValue);
    }
}
