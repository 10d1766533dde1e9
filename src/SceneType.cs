using Welrinor;

/// <summary>
/// The scenes by build index.
/// </summary>
public enum SceneType
{
    Menu = Constants.Levels.MAP
}
