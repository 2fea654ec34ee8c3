// A 1d space made of one or more domains, and the strategy that places prototype-sized domains in it.
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Algorithms.DomainSpaces.Abstractions
{
    public class DomainSpace
    {
        public DomainSpace(Domain domain) : this(new[] { domain })
        {
        }

        public DomainSpace(IEnumerable<Domain> domains)
        {
            Domains = domains.ToList();
        }

        public List<Domain> Domains { get; }
    }

    // Strategies are saved with the changes that hold them, so they serialise polymorphically.
    [JsonConverter(typeof(DiscriminatedConverter<IDomainDistributionStrategy>))]
    public interface IDomainDistributionStrategy
    {
        // Returns domains of the prototype's size placed in the space.
        IEnumerable<Domain> Distribute(DomainSpace space, Domain prototype);
    }
}
