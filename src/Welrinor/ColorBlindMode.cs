namespace Welrinor
{
    /// <summary>
    /// The colour-blind filters. The value is the index of the mode's toggle and LUT texture.
    /// </summary>
    public enum ColorBlindMode
    {
        Normal,
        Achromatomaly,
        Achromatopsia,
        Deuteranomaly,
        Deuteranopia,
        Protanomaly,
        Protanopia,
        Tritanomaly,
        Tritanopia,
    }
}
