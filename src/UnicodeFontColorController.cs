/*
 * Once, at Start, colours its TextMeshProUGUI with unicodeColor when the current text strings are
 * unicode and with normalColor otherwise; without the text or a TextStrings instance, the colour
 * stays as it is.
 */
using Welrinor;
using TMPro;
using UnityEngine;

public class UnicodeFontColorController : MonoBehaviour
{
    [SerializeField]
    private Color normalColor;
    [SerializeField]
    private Color unicodeColor;

    void Start()
    {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        if (text != null && TextStrings.HasInstance)
        {
            text.color = (TextStrings.Instance.IsUnicode) ? unicodeColor : normalColor;
        }
    }
}
