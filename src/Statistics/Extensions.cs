/*
 * LINQ extension methods for float sequences: mean, median and modes. Mean and Modes throw on an
 * empty sequence, and so does Median, because it reads a negative index.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Statistics
{
    public static class Extensions
    {
        public static float Mean(this IEnumerable<float> list)
        {
            return list.Average();
        }
        /// <summary>
        /// Sorts a copy of the input. An even count averages the two middle values, so {1, 2, 3, 4}
        /// gives 2.5.
        /// </summary>
        public static float Median(this IEnumerable<float> list)
        {
            List<float> orderedList = list.OrderBy(numbers => numbers).ToList();

            int listSize = orderedList.Count;
            float median;

            if (listSize % 2 == 0) // Even number of entries
            {
                int m = (listSize / 2);

                median = (orderedList.ElementAt(m - 1) + orderedList.ElementAt(m)) / 2;
            }
            else
            {
                // For an odd count, n / 2 rounded away from zero is the 1-based middle position; n
                // = 5 gives 2.5, which rounds to 3, so index 2 is used.
                float m = (float)listSize / 2;
                m = (float)Math.Round(m, MidpointRounding.AwayFromZero);

                median = orderedList.ElementAt((int)m - 1);
            }

            return median;
        }
        /// <summary>
        /// Returns every value that shares the highest count, so {1, 2, 2, 3, 3} gives 2 and 3. If
        /// no value repeats, the result is empty.
        /// </summary>
        public static IEnumerable<float> Modes(this IEnumerable<float> list)
        {
            var groups = list.GroupBy(values => values)
           .Select(valueCluster =>
           new
           {
               Value = valueCluster.Key,
               Occurrence = valueCluster.Count()
           }).ToList();
            int maxOccurrence = groups.Max(g => g.Occurrence);
            return groups.Where(x => x.Occurrence == maxOccurrence && maxOccurrence > 1)
                         .Select(x => x.Value);
        }
    }
}
