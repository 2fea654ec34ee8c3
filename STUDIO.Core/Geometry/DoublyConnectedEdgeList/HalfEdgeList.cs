// Ordered runs of half-edges: legacy interface list, typed list and closed cycle (ring).
namespace STUDIO.Core.Geometry.DoublyConnectedEdgeList
{
    /// <summary>Legacy list of half-edges seen through the generic interface.</summary>
    public class HalfEdgeList<TP, TL> : List<IHalfEdge<TP, TL>>
    {
        public HalfEdgeList() { }
        public HalfEdgeList(IEnumerable<IHalfEdge<TP, TL>> halfEdges) : base(halfEdges) { }

        /// <summary>Polygon through the origins of the half-edges, tails left out.</summary>
        public Polygon ToPolygon() =>
            new Polygon(this.Where(h => !Contains(h.Twin)).Select(h => (Point2d)(object)h.Origin.Location));
    }

    /// <summary>Typed list of half-edges (e.g. the two edges at a corner, in ring order).</summary>
    public class HalfEdgeList<TP, TL, TV, TH, TF> : List<TH> where TH : IHalfEdge<TP, TL>
    {
        public HalfEdgeList() { }
        public HalfEdgeList(IEnumerable<TH> halfEdges) : base(halfEdges) { }

        public Polygon ToPolygon() => new Polygon(this.Select(h => (Point2d)(object)h.Origin.Location));

        /// <summary>The same half-edges seen through the legacy interface list (kept code passes either).</summary>
        public static implicit operator HalfEdgeList<TP, TL>(HalfEdgeList<TP, TL, TV, TH, TF> list) =>
            list == null ? null : new HalfEdgeList<TP, TL>(list.Select(h => (IHalfEdge<TP, TL>)h));
    }

    /// <summary>A closed ring of half-edges linked by Next, starting at its first item.</summary>
    public class HalfEdgeCycle<TP, TL, TV, TH, TF> : HalfEdgeList<TP, TL, TV, TH, TF> where TH : IHalfEdge<TP, TL>
    {
        public HalfEdgeCycle() { }
        public HalfEdgeCycle(IEnumerable<TH> halfEdges) : base(halfEdges) { }

        /// <summary>
        /// The ring without its tails: half-edges whose twin lies on the same ring (edges that
        /// enter the ring and return along themselves) are dropped.
        /// </summary>
        public IEnumerable<TH> GetCycleWithoutTails()
        {
            var ids = new HashSet<Guid>(this.Select(h => h.Id));
            return this.Where(h => !ids.Contains(h.Twin.Id)).ToList();
        }

        public new Polygon ToPolygon() => new Polygon(GetCycleWithoutTails().Select(h => (Point2d)(object)h.Origin.Location));
    }
}
