/*
 * Base for partition strategies. It holds the spacing and the flags that drop the first or last
 * point.
 */
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Regions.Partition
{
    public abstract class  PartitionStrategy:IPartitionStrategy
    {
        public abstract List<double> Partition(double start, double end);
        public double Spacing { get; set; }
        public bool RemoveFirst { get; set; }
        public bool RemoveLast { get; set; }
    }
}
