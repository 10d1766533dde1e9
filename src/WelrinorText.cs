using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The game's text label: Set and Get go through the TextMeshPro text on the same object, and every
/// Set raises OnTextChanged.
/// </summary>
public class WelrinorText : MonoBehaviour
{
    [SerializeField]
    private TMP_Text label;

    private string value = string.Empty;

    public event Action OnTextChanged;

    private TMP_Text Label
    {
        get
        {
            if (label == null)
            {
                label = GetComponent<TMP_Text>();
            }
            return label;
        }
    }

    public void Set(string text)
    {
        value = text;
        if (Label != null)
        {
            Label.text = text;
        }
        OnTextChanged?.Invoke();
    }

    public string Get()
    {
        return Label != null ? Label.text : value;
    }

    public void SetMargin(Vector4 margin)
    {
        if (Label != null)
        {
            Label.margin = margin;
        }
    }
}
