using UnityEngine;

/// <summary>
/// The world map's controller: the level chosen to play, the level a win has just unlocked, and
/// the camera's flight back to the player's marker.
/// </summary>
public class LevelSelectController : MonoBehaviour
{
    private const float FLY_TIME = 0.5f;

    /// <summary>
    /// The level that the last win unlocked, 0 when none.
    /// </summary>
    public static int NewUnlockedLevel;

    /// <summary>
    /// The level chosen on the map, to be played next.
    /// </summary>
    public static int QueuedLevel;

    /// <summary>
    /// The level that the player came back to the map from, 0 when none.
    /// </summary>
    public static int LastVisit;

    [SerializeField]
    private Transform mapCamera;
    [SerializeField]
    private Transform playerIndicator;

    /// <summary>
    /// Flies the map camera up or down the map to the player's marker.
    /// </summary>
    public void MoveCameraToIndicator()
    {
        Vector3 target = mapCamera.position;
        target.y = playerIndicator.position.y;
        LeanTween.cancel(mapCamera.gameObject);
        LeanTween.move(mapCamera.gameObject, target, FLY_TIME).setIgnoreTimeScale(true);
    }
}
