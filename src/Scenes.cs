using Welrinor;

/// <summary>
/// The scenes by build index, as the bonus mode names them.
/// </summary>
public enum Scenes
{
    Map = Constants.Levels.MAP
}
