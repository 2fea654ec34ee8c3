/*
 * Returns doubles that partition the range from start to end, shaped by a spacing and by flags to
 * remove the first or last value.
 */
using System.Collections.Generic;

namespace RenraNex.Regions.Partition
{
    public interface IPartitionStrategy
    {
        double Spacing { get; set; }
        bool RemoveFirst { get; set; }
        bool RemoveLast { get; set; }

        List<double> Partition(double start, double end);
    }
}
