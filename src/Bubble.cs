using UnityEngine;
using Welrinor;

/// <summary>
/// A bubble on the board or in the canon. ID is its kind now; originalId the kind it was placed
/// with. Colour bubbles are 1 to MapData.COLOR_COUNT and draw the matching sprite of BubbleHolder.
/// </summary>
public class Bubble : MonoBehaviour
{
    public int ID;
    public int originalId;

    public void SetBubbleColor(int newId, bool asOriginal)
    {
        ID = newId;
        if (asOriginal)
            originalId = newId;
        var spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && WelrinorSingletonSafe<BubbleHolder>.HasInstance && MapData.IsColorBubble(newId))
            spriteRenderer.sprite = WelrinorSingletonSafe<BubbleHolder>.Instance.BubbleSprites[newId - 1];
    }
}
