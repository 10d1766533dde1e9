/// <summary>
/// The level map's bubble ids: 1 to COLOR_COUNT are the colour bubbles, the others special ones
/// (BubbleIds).
/// </summary>
public static class MapData
{
    public const int COLOR_COUNT = 7;

    public static bool IsColorBubble(int id)
    {
        return id >= 1 && id <= COLOR_COUNT;
    }

    /// <summary>
    /// The id a bubble takes when painted: a colour bubble takes the paint's colour, a special
    /// bubble stays as it is.
    /// </summary>
    public static int GetReplacedBubbleId(int originalId, int colorId)
    {
        return IsColorBubble(originalId) && IsColorBubble(colorId) ? colorId : originalId;
    }
}
