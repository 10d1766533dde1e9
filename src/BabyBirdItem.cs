using UnityEngine;

/// <summary>
/// A rescued bird's art (with its skeleton), and how it flies: the way it faces, and whether it
/// flies away instead of landing.
/// </summary>
public class BabyBirdItem : MonoBehaviour
{
    public FaceDirection faceFlyDirection;
    public bool flyAwayBird;
}
