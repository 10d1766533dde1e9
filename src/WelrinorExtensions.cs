using System.Collections.Generic;

/// <summary>
/// Extension forms of the Welrinor helpers, for scripts that have no "using Welrinor".
/// </summary>
public static class WelrinorExtensions
{
    public static string getNumberString(this int value, bool full)
    {
        return Welrinor.WelrinorStringLib.getNumberString(value, full);
    }

    public static int pickRandom(this int[] items)
    {
        return Welrinor.WelrinorRandom.pickRandom(items);
    }

    /// <summary>
    /// Embeds a piece of left-to-right text (numbers, tags) in right-to-left text.
    /// </summary>
    public static string ValidateRTL(string text)
    {
        return "\u202B" + text + "\u202C";
    }

    /// <summary>
    /// "2d 05h" for days, else "hh:mm:ss".
    /// </summary>
    public static string ToWelrinorString(this System.TimeSpan time)
    {
        if (time.Days > 0)
        {
            return string.Format("{0}d {1:00}h", time.Days, time.Hours);
        }
        return string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
    }

    public static bool IsNone(this Welrinor.WelrinorPivot pivot)
    {
        return pivot == Welrinor.WelrinorPivot.None;
    }

    public static UnityEngine.Vector2 ToVector2(this Welrinor.WelrinorPivot pivot)
    {
        return new UnityEngine.Vector2(0.5f, 0.5f);
    }

    public static string Reverse(this string text)
    {
        char[] chars = text.ToCharArray();
        System.Array.Reverse(chars);
        return new string(chars);
    }

    public static void Shuffle<T>(this System.Collections.Generic.List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T item = list[i];
            list[i] = list[j];
            list[j] = item;
        }
    }

    /// <summary>
    /// The level as analytics labels it, padded so that labels sort in level order: 12 gives
    /// "Level_0012".
    /// </summary>
    public static string ToLevelString(this int level)
    {
        return "Level_" + level.ToString("D4");
    }

    /// <summary>
    /// The items for the log, e.g. "[1, 2]" or, for a dictionary, "[[1, 5], [2, 7]]".
    /// </summary>
    public static string ToWelrinorString<T>(this IEnumerable<T> items)
    {
        return "[" + string.Join(", ", items) + "]";
    }
}
