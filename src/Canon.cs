using UnityEngine;

/// <summary>
/// The canon that shoots the bubbles; it turns with the aim.
/// </summary>
public class Canon : MonoBehaviour
{
}
