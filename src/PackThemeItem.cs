/*
 * Styles an Image for a seasonal pack type, either tinting it with that type's colour or swapping
 * in that type's sprite, depending on isColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackThemeItem : MonoBehaviour
{
    /// <summary>
    /// One sprite per pack type; a type not listed in GetSprite gives null.
    /// </summary>
    public Sprite welcome, premium, christmas, independence;
    public  bool  isColor;
    /// <summary>
    /// One tint per pack type, white by default; unlisted types also give white.
    /// </summary>
    public Color welcomeCol = Color.white, premiumCol = Color.white, christmasCol= Color.white, independenceCol= Color.white;

    public void SetTheme(SeasonalPackManager.PackType theme)
    {
        // Colour mode leaves the current sprite unchanged.
        if(isColor)
        {
            GetComponent<Image>().color = GetColor(theme);
        }
        else
        {
            // Resets the tint to white so the sprite shows in its own colours.
            GetComponent<Image>().color = Color.white;
            // A null overrideSprite makes the Image fall back to its assigned sprite.
            GetComponent<Image>().overrideSprite = GetSprite(theme);
        }
    }

    private Sprite GetSprite(SeasonalPackManager.PackType theme)
    {
        switch (theme)
        {
            case SeasonalPackManager.PackType.WELCOME:
                return welcome;

            case SeasonalPackManager.PackType.PREMIUM:
                return premium;

            case SeasonalPackManager.PackType.CHRISTMAS:
                return christmas;

            case SeasonalPackManager.PackType.INDEPENDENCE:
                return independence;

            default:
                return null;
        }
    }

    private Color GetColor(SeasonalPackManager.PackType theme)
    {
        switch (theme)
        {
            case SeasonalPackManager.PackType.WELCOME:
                return welcomeCol;

            case SeasonalPackManager.PackType.PREMIUM:
                return premiumCol;

            case SeasonalPackManager.PackType.CHRISTMAS:
                return christmasCol;

            case SeasonalPackManager.PackType.INDEPENDENCE:
                return independenceCol;

            default:
                return Color.white;
        }
    }
}
