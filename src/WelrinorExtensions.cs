/// <summary>
/// Extension forms of the Welrinor helpers, for scripts that have no "using Welrinor".
/// </summary>
public static class WelrinorExtensions
{
    public static string getNumberString(this int value, bool full)
    {
        return Welrinor.WelrinorStringLib.getNumberString(value, full);
    }

    /// <summary>
    /// The level as analytics labels it, padded so that labels sort in level order: 12 gives
    /// "Level_0012".
    /// </summary>
    public static string ToLevelString(this int level)
    {
        return "Level_" + level.ToString("D4");
    }
}
