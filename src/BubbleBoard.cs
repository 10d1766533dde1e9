using UnityEngine;

/// <summary>
/// The board: its bubbles are its children, on a grid of rows hanging from the top cell. Odd rows
/// are shifted by half a bubble.
/// </summary>
public class BubbleBoard : MonoBehaviour, IBubbleBoard
{
    public float bubbleSize = 0.5f;
    public Vector2 topLeftCell;

    float RowHeight
    {
        get { return bubbleSize * 0.866f; }
    }

    public bool MeetAnyBubble(Vector3 pos)
    {
        foreach (var bubble in GetComponentsInChildren<Bubble>())
            if (Vector2.Distance(bubble.transform.position, pos) < bubbleSize)
                return true;
        return false;
    }

    /// <summary>
    /// The free cell nearest to the point where the ball stopped, one step back from pos.
    /// </summary>
    public Vector3 GetBubbleMeetPosition(Vector3 pos, Vector3 step)
    {
        Vector3 stop = pos - step;
        int row = Mathf.RoundToInt((topLeftCell.y - stop.y) / RowHeight);
        Vector3 best = stop;
        float bestDistance = float.MaxValue;
        for (int r = Mathf.Max(0, row - 1); r <= row + 1; r++)
        {
            float shift = r % 2 == 1 ? bubbleSize / 2 : 0;
            int column = Mathf.RoundToInt((stop.x - topLeftCell.x - shift) / bubbleSize);
            for (int c = column - 1; c <= column + 1; c++)
            {
                var cell = new Vector3(topLeftCell.x + shift + c * bubbleSize, topLeftCell.y - r * RowHeight, pos.z);
                float distance = Vector2.Distance(cell, stop);
                if (distance < bestDistance && !IsTaken(cell))
                {
                    best = cell;
                    bestDistance = distance;
                }
            }
        }
        return best;
    }

    bool IsTaken(Vector3 cell)
    {
        foreach (var bubble in GetComponentsInChildren<Bubble>())
            if (Vector2.Distance(bubble.transform.position, cell) < bubbleSize / 2)
                return true;
        return false;
    }
}
