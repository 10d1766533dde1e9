/*
 * Applies a pack theme to one UI element. Each inspector flag switches on one effect: showing the
 * object only for its own uiTheme, moving it, swapping the text material, or recolouring the text.
 * In each choice WELCOME and PREMIUM get their own value, and any other theme falls through to the
 * christmas value.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PackThemeUIController : MonoBehaviour
{
    [SerializeField]
    private bool position;
    [SerializeField]
    private bool setActive;
    [SerializeField]
    private bool setFont;
    [SerializeField]
    private bool setFontColor;
    [SerializeField]
    private SeasonalPackManager.PackType uiTheme;

    [SerializeField]
    private Vector2 pos_welcome;
    [SerializeField]
    private Vector2 pos_premimum;
    [SerializeField]
    private Vector2 pos_christmas;

    [SerializeField]
    private TextMeshProUGUI textElement;
    [SerializeField]
    private Material welcomeFont;
    [SerializeField]
    private Material premiumFont;
    [SerializeField]
    private Material christmasFont;

    [SerializeField]
    private Color welcomeTextColor;
    [SerializeField]
    private Color premiumTextColor;
    [SerializeField]
    private Color christmasTextColor;

    private void Awake()
    {
    }

    public void SetTheme(SeasonalPackManager.PackType theme)
    {
        
        if(setActive)
            gameObject.SetActive(uiTheme == theme);

        if (position)
        {
            GetComponent<RectTransform>().anchoredPosition = (theme == SeasonalPackManager.PackType.WELCOME) ? pos_welcome : (theme == SeasonalPackManager.PackType.PREMIUM) ? pos_premimum : pos_christmas;
        }
        if (setFont)
        {
            textElement.fontSharedMaterial = (theme == SeasonalPackManager.PackType.WELCOME) ? welcomeFont : (theme == SeasonalPackManager.PackType.PREMIUM) ? premiumFont : christmasFont;
            // Recomputes the text mesh padding so it fits the newly assigned material's settings.
            textElement.UpdateMeshPadding();
        }
        if (setFontColor)
        {
            textElement.color = (theme == SeasonalPackManager.PackType.WELCOME) ? welcomeTextColor : (theme == SeasonalPackManager.PackType.PREMIUM) ? premiumTextColor : christmasTextColor;
        }
    }


}
