/// <summary>
/// Extension forms of the Welrinor helpers, for scripts that have no "using Welrinor".
/// </summary>
public static class WelrinorExtensions
{
    public static string getNumberString(this int value, bool full)
    {
        return Welrinor.WelrinorStringLib.getNumberString(value, full);
    }
}
