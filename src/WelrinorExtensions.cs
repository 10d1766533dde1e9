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

    /// <summary>
    /// Puts the list in a random order, in place.
    /// </summary>
    public static void Shuffle<T>(this List<T> list)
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
    /// A time left as the clock shows it: "2d 05h" from a day on, else "04:07:09".
    /// </summary>
    public static string ToWelrinorString(this System.TimeSpan time)
    {
        return time.Days > 0 ? time.Days + "d " + time.Hours.ToString("00") + "h" : ((int)time.TotalHours).ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
    }

    /// <summary>
    /// The items for the log, e.g. "[1, 2]" or, for a dictionary, "[[1, 5], [2, 7]]".
    /// </summary>
    public static string ToWelrinorString<T>(this IEnumerable<T> items)
    {
        return "[" + string.Join(", ", items) + "]";
    }
}
