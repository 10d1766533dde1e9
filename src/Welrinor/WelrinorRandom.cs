using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
    public static class WelrinorRandom
    {
        public static T pickRandom<T>(params T[] items)
        {
            return items[Random.Range(0, items.Length)];
        }

        public static T pickRandom<T>(List<T> items)
        {
            return items[Random.Range(0, items.Count)];
        }

        public static bool getRandomBool()
        {
            return Random.Range(0, 2) == 0;
        }

        /// <summary>
        /// True with the given chance in percent: 25 is true about one time in four.
        /// </summary>
        public static bool getRandomWeightageBool(float percent)
        {
            return Random.Range(0, 100) < percent;
        }
    }
}
