// Covers each domain of the space with copies of the prototype length, neighbours overlapping by at
// least MinOverlap. The fewest copies that do so are used. With AddRemainderToEnd the copies step by
// (length - MinOverlap) from the start and the last one is pulled back to end at the domain's end
// (the extra overlap goes to the end); otherwise the overlap is shared evenly. A domain shorter
// than the prototype gets one copy centred on it.
using STUDIO.Core.Algorithms.DomainSpaces.Abstractions;
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Algorithms.DomainSpaces.Distribution
{
    public class CoverSpace : IDomainDistributionStrategy
    {
        public CoverSpace(double minOverlap, bool addRemainderToEnd)
        {
            MinOverlap = minOverlap;
            AddRemainderToEnd = addRemainderToEnd;
        }

        public double MinOverlap { get; set; }

        public bool AddRemainderToEnd { get; set; }

        public IEnumerable<Domain> Distribute(DomainSpace space, Domain prototype)
        {
            double length = prototype.Size;
            var result = new List<Domain>();
            if (length <= 0)
                return result;

            foreach (var domain in space.Domains)
            {
                double start = domain.Min, size = domain.Max - domain.Min;
                if (size <= length)
                {
                    double mid = start + size / 2;
                    result.Add(new Domain(mid - length / 2, mid + length / 2));
                    continue;
                }

                double step = length - MinOverlap;
                if (step <= 0)
                    step = length;
                int count = (int)Math.Ceiling((size - length) / step - 1e-9) + 1;

                double evenStep = (size - length) / (count - 1);
                for (int i = 0; i < count; i++)
                {
                    double s = AddRemainderToEnd ? Math.Min(start + i * step, domain.Max - length) : start + i * evenStep;
                    result.Add(new Domain(s, s + length));
                }
            }

            return result;
        }
    }
}
