/*
 * Empty component with no fields or methods, so attaching it has no runtime effect.
 */
using UnityEngine;

public class SpriteLoaderEditor : MonoBehaviour
{
}
