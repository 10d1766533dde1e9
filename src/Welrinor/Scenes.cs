namespace Welrinor
{
    /// <summary>
    /// The scenes, by build index (as Constants.Levels).
    /// </summary>
    public enum Scenes { Boot, Map, Game }
}
