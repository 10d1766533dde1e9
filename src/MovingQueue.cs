/*
 * Moves its object to queued targets one at a time, in world or local space; Update starts the
 * next move when none is running.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its object to one point after another: each move starts when the one before ends.
/// </summary>
public class MovingQueue : MonoBehaviour
{
    private class Move
    {
        public Vector3 target;
        public float time;
        public bool local;
    }

    private readonly Queue<Move> moves = new Queue<Move>();
    private Move current;
    private Vector3 start;
    private float elapsed;

    public void moveTo(Vector3 position, float time)
    {
        moves.Enqueue(new Move { target = position, time = time });
    }

    public void moveToLocal(Vector3 position, float time)
    {
        moves.Enqueue(new Move { target = position, time = time, local = true });
    }

    private void Update()
    {
        if (current == null)
        {
            if (moves.Count == 0)
            {
                return;
            }
            current = moves.Dequeue();
            // Read when the move begins, so each move starts where the last one ended.
            start = current.local ? transform.localPosition : transform.position;
            elapsed = 0f;
        }
        elapsed += Time.deltaTime;
        // Time 0 or less jumps to the target; Lerp clamps t, so time 0.5 at elapsed 0.6 ends
        // exactly on target.
        Vector3 at = Vector3.Lerp(start, current.target, current.time <= 0f ? 1f : elapsed / current.time);
        if (current.local) transform.localPosition = at; else transform.position = at;
        if (elapsed >= current.time)
        {
            current = null;
        }
    }
}
