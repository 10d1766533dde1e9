/// <summary>
/// The way a bird's art faces.
/// </summary>
public enum FaceDirection
{
    LEFT,
    RIGHT,
}
