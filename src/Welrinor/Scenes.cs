namespace Welrinor
{
    /// <summary>
    /// The scenes, by build index (as Constants.Levels).
    /// </summary>
    public enum Scenes { Map = Constants.Levels.MAP }
}
