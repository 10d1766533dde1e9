namespace Welrinor
{
    /// <summary>
    /// Where a popup is anchored: None keeps its own pivot.
    /// </summary>
    public enum WelrinorPivot { None, Middle }
}
