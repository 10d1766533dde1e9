/*
 * Holds inspector-assigned bubble sprite arrays and a backlight color, exposing the normal sprites
 * read-only through BubbleSprites.
 */
using Welrinor;
using UnityEngine;

public class BubbleHolder : WelrinorSingletonSafe<BubbleHolder>
{
    [SerializeField]
    private Sprite[] normalBubbleSprites;
    public Sprite[] BlankBubbleSprites;
    public Sprite[] BubbleHighlightSprites;
    public Color BACKLIGHT_COLOR = new Color(0.5f, 0.5f, 0.5f, 0.9f);

    public Sprite[] BubbleSprites { get { return normalBubbleSprites; } }


}
