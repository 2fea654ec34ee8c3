/*
 * Splits start to end into the fewest equal segments that are no longer than Spacing, and returns
 * the dividing points. The first or last point can be dropped. Example: 0 to 10 with Spacing 3
 * gives 4 segments of 2.5, so 0, 2.5, 5, 7.5, 10.
 */
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Partition
{
    public class EqualSpacing_PartitionStrategy:PartitionStrategy
    {
        public EqualSpacing_PartitionStrategy()
        {
            
        }

        public override List<double> Partition(double start, double end)
        {
            double realDist = end - start;
            int segmentCount = (int)Math.Ceiling(realDist / Spacing);
            double segmentDist = realDist / segmentCount;
            List<double> partition = new List<double>();
            if (!RemoveFirst)
                partition.Add(start);

            for (int i = 1; i < segmentCount; i++)
            {
                partition.Add(start + i * segmentDist);
            }

            if (!RemoveLast)
                partition.Add(end);

            return partition;
        }
    }
}
