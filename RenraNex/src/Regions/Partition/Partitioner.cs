/*
 * Wraps a partition strategy and pulls each end of the range in by the buffer before delegating.
 * Example: Partition(0, 10, 1) asks the strategy to partition 1 to 9.
 */
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Regions.Partition
{
    public class Partitioner
    {
        public IPartitionStrategy PartitionStrategy { get; set; }

        public Partitioner(IPartitionStrategy strategy)
        {
            PartitionStrategy = strategy;
        }

        public List<double> Partition(double start, double end, double buffer = 0)
        {
            return PartitionStrategy.Partition(start + buffer, end - buffer);
        }

        public List<double> Partition(Domain interval, double buffer = 0)
        {
            return PartitionStrategy.Partition(interval.Min + buffer, interval.Max - buffer);
        }
    }
}
