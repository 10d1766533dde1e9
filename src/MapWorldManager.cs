using Welrinor;

/// <summary>
/// The world map: the worlds it holds, and the button of any level.
/// </summary>
public class MapWorldManager : WelrinorSingletonSafe<MapWorldManager>
{
    public SelectLevel GetLevelButton(int level)
    {
        foreach (MapWorld world in GetComponentsInChildren<MapWorld>(true))
        {
            if (world.Contains(level))
            {
                return world.GetLevel(level);
            }
        }
        return null;
    }
}
