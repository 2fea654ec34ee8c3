// Conditions on half-edge lists (rings, openings): count, closure, and their half-edges as proxies.
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Conditions.PSub.HalfEdgeLists
{
    using HalfEdge2d = STUDIO.Core.Geometry.Subdivision.HalfEdge2d;
    using HalfEdgeList = HalfEdgeList<Point2d, Line2d, Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, Face2d>;

    /// <summary>Passes lists whose number of half-edges lies in Domain.</summary>
    [Serializable]
    public class Count : Condition<HalfEdgeList>
    {
        public Domain Domain { get; set; }

        public bool Strict { get; set; }

        public Count(Domain domain, bool strict)
        {
            Domain = domain;
            Strict = strict;
        }

        public override bool Check(HalfEdgeList value) => value != null && Domain.Includes(value.Count, Strict);

        public override string ToString() => "Count in " + Domain;
    }

    /// <summary>
    /// Passes lists that form a closed ring around an area: each half-edge's next is the following
    /// one (the last's is the first), and not every half-edge has its twin in the list (a ring of
    /// tails only, like a loose line inside a face, encloses nothing).
    /// </summary>
    [Serializable]
    public class IsClosed : Condition<HalfEdgeList>
    {
        public override bool Check(HalfEdgeList value)
        {
            if (value == null || value.Count == 0) return false;
            for (int i = 0; i < value.Count; i++)
                if (value[i].Next != value[(i + 1) % value.Count]) return false;
            var ids = new HashSet<Guid>(value.Select(h => h.Id));
            return value.Any(h => h.Twin == null || !ids.Contains(h.Twin.Id));
        }

        public override string ToString() => "IsClosed";
    }

    /// <summary>Checks the list's half-edges, combined by MatchType.</summary>
    [Serializable]
    public class HalfedgeProxy : MultiProxyCondition<HalfEdgeList, HalfEdge2d>
    {
        public HalfedgeProxy(ICondition<HalfEdge2d> proxyChecker, MatchType matchType) : base(proxyChecker, matchType) { }

        protected override IEnumerable<HalfEdge2d> GetProxies(HalfEdgeList value) => value;
    }
}
