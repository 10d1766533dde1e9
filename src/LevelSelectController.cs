using UnityEngine;

/// <summary>
/// The map's level selection: the level chosen to be played next.
/// </summary>
public class LevelSelectController : MonoBehaviour
{
    public static int QueuedLevel;
}
