/*
 * Sets the sprites of a bubble and of the item shown in it, through two serialized renderers.
 */
using UnityEngine;

public class RewardBubble : MonoBehaviour
{
    [SerializeField] SpriteRenderer bubbleSpriteRenderer;
    [SerializeField] SpriteRenderer itemSpriteRenderer;

    public void SetSprites(Sprite bubbleSprite, Sprite itemSprite)
    {
        bubbleSpriteRenderer.sprite = bubbleSprite;
        itemSpriteRenderer.sprite = itemSprite;
    }
}
