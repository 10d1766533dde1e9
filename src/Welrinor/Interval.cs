using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// A range of ball counts; the bounds are rounded to whole balls.
    /// </summary>
    public class Interval
    {
        public readonly int min;
        public readonly int max;

        public Interval(float min, float max)
        {
            this.min = Mathf.RoundToInt(min);
            this.max = Mathf.RoundToInt(max);
        }

        /// <summary>
        /// A whole number from min to max, both included.
        /// </summary>
        public int PickRandom()
        {
            return Random.Range(min, max + 1);
        }
    }
}
