using UnityEngine;

/// <summary>
/// The bubbles on the board, as the aim sees them.
/// </summary>
public interface IBubbleBoard
{
    /// <summary>
    /// True when a ball at pos touches a bubble of the board.
    /// </summary>
    bool MeetAnyBubble(Vector3 pos);

    /// <summary>
    /// Where a ball that moved by step and met the board at pos comes to rest.
    /// </summary>
    Vector3 GetBubbleMeetPosition(Vector3 pos, Vector3 step);
}
