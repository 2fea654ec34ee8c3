using STUDIO.Core.Geometry;
using System; 

namespace RenraNex.Utility
{
    public static class Utility
    {
        /// <summary>
        /// Calculated the locations to space operations over a range of two locations.
        /// </summary>
        /// <param name="location1">The first location of the range.</param>
        /// <param name="location2">The second location of the range.</param>
        /// <param name="buffer">The amount to extend the range by.</param>
        /// <param name="opLength">The length of each operation.</param>
        /// <param name="minOverlap">The minimum overlap between operations.</param>
        public static double[] GetOperationLocationsForRange(double location1, double location2, double buffer, double opLength, double minOverlap)
        {
            double min = Math.Min(location1, location2) - buffer;
            double max = Math.Max(location1, location2) + buffer;

            // Each extra operation adds opLength - minOverlap of coverage. Example: span 10,
            // opLength 4, overlap 1 gives ceil(9 / 3) = 3 operations. opLength must exceed
            // minOverlap.
            int ops = (int)Math.Ceiling(((max - min) - minOverlap) / (opLength - minOverlap));

            // The first centre sits half an operation in from min, so the first operation starts
            // exactly at min.
            double start = min + opLength / 2;

            // A span no longer than one operation, or an empty one, yields a single centre at
            // start.
            if (ops < 2)
            {
                return new double[] { start };
            }

            // Centres are spread evenly so the last ends exactly at max. Example: min 0, max 10,
            // length 4, 3 ops gives 2, 5, 8.
            double range = ((max - opLength / 2) - start) / (ops - 1);
            
            double[] results = new double[ops];
            for (int i = 0; i < ops; i++)
            {
                results[i] = start + i * range;
            }

            return results;
        }
    }
}
