using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Where a popup is anchored; None keeps the popup's own pivot.
    /// </summary>
    public enum WelrinorPivot
    {
        None,
        Middle,
    }

    public static class WelrinorPivotExtensions
    {
        public static bool IsNone(this WelrinorPivot pivot)
        {
            return pivot == WelrinorPivot.None;
        }

        public static Vector2 ToVector2(this WelrinorPivot pivot)
        {
            return new Vector2(0.5f, 0.5f);
        }
    }
}
