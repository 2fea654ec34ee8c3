/*
 * Places points at exactly Spacing apart from start, so the last segment takes whatever is left
 * over. The first or last point can be dropped. Example: 0 to 10 with Spacing 3 gives 0, 3, 6, 9,
 * 10.
 */
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Partition
{
    public class SetSpacing_PartitionStrategy : PartitionStrategy
    {
        public SetSpacing_PartitionStrategy()
        {

        }

        public override List<double> Partition(double start, double end)
        {
            int segmentCount = (int)Math.Ceiling((end - start) / Spacing);
            List<double> partition = new List<double>();
            if (!RemoveFirst)
                partition.Add(start);

            for (int i = 1; i < segmentCount; i++)
            {
                partition.Add(start + i * Spacing);
            }

            if (!RemoveLast)
                partition.Add(end);

            return partition;
        }
    }
}
