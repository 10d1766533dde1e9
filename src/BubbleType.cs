/// <summary>
/// The special bubbles that a level can bring in.
/// </summary>
public enum BubbleType
{
    THUNDERBALL,
    BLACK_STONE,
    FROST_BUBBLE,
    STAR_BUBBLE,
    SKELETON_BUBBLE,
    STONE_BUBBLE,
    MUSHROOM,
    SMILEY_BUBBLE,
}
