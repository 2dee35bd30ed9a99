using System;
using System.Collections.Generic;
using System.Linq;

namespace SLinq
{
    /// <summary>
    /// Random picks from sequences; all draw from UnityEngine.Random, so the map's seed governs them.
    /// </summary>
    public static class SLinq
    {
        public static T Random<T>(this IEnumerable<T> source)
        {
            List<T> list = source.ToList();
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Up to count distinct elements, fewer when the source is shorter.
        /// </summary>
        public static IEnumerable<T> Random<T>(this IEnumerable<T> source, int count)
        {
            List<T> list = source.ToList();
            for (int i = 0; i < count && i < list.Count; i++)
            {
                int pick = UnityEngine.Random.Range(i, list.Count);
                T picked = list[pick];
                list[pick] = list[i];
                list[i] = picked;
            }
            return list.Take(count);
        }

        /// <summary>
        /// One element, each drawn with probability weight / total weight.
        /// </summary>
        public static T WeightedRandom<T>(this IEnumerable<T> source, Func<T, float> weight)
        {
            List<T> list = source.ToList();
            float roll = UnityEngine.Random.value * list.Sum(weight);
            foreach (T element in list)
            {
                roll -= weight(element);
                if (roll < 0)
                {
                    return element;
                }
            }
            return list.Last();
        }
    }
}
