/*
 * Shifts a WelrinorText's top margin by margin_top when the current language code is AR and resets
 * it to zero otherwise, reapplying this on every OnTextChanged event the text raises.
 */
using Welrinor;
using UnityEngine;

[RequireComponent(typeof(WelrinorText))]
public class TextPositionControl: MonoBehaviour
{
    WelrinorText welrinorText;
    [SerializeField]
    float margin_top = -28f; // pixels.

    private void Awake()
    {
        // The component has to be fetched first, because OnTextChanged does nothing while welrinorText
        // is null.
        Check();
        OnTextChanged();
        // Removing and then adding keeps one subscription; OnDestroy removes it again.
        welrinorText.OnTextChanged -= OnTextChanged;
        welrinorText.OnTextChanged += OnTextChanged;
    }
    
    private void OnEnable()
    {
        Check();
    }

    void Check()
    {
        if (welrinorText == null)
        {
            welrinorText = GetComponent<WelrinorText>();
        }
    }

    private void OnDestroy()
    {
        if (welrinorText != null)
        {
            welrinorText.OnTextChanged -= OnTextChanged;
        }
    }

    private void OnTextChanged()
    {
        if (welrinorText != null)
        {
            // An exact, case-sensitive match on the code string.
            if (TextStrings.Instance.LanguageCode.Equals("AR"))
            {
                welrinorText.SetMargin(new Vector4(0, margin_top, 0, 0));
            } else
            {
                welrinorText.SetMargin(Vector4.zero); // reset.
            }
        } 
    }
}
