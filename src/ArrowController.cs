using UnityEngine;

/// <summary>
/// The aim arrow: its x axis points where the canon shoots. LastBubblePosition is the end of its
/// dotted line, when one is drawn.
/// </summary>
public class ArrowController : MonoBehaviour
{
    public Vector3? LastBubblePosition;
}
