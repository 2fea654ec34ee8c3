// Vertex, half-edge and face of a planar subdivision (PSub).
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace STUDIO.Core.Geometry.Subdivision
{
    public class Vertex2d : IVertex<Point2d, Line2d>
    {
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public Point2d Location { get; internal set; }
        public AttributeCollection Attributes { get; set; } = new AttributeCollection();
        /// <summary>One half-edge leaving this vertex (null for an isolated vertex).</summary>
        public HalfEdge2d IncidentEdge { get; internal set; }

        public Vertex2d(Point2d location) { Location = location; }
        public override string ToString() => $"Vertex2d {Location}";
    }

    public class HalfEdge2d : IHalfEdge<Point2d, Line2d>
    {
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public AttributeCollection Attributes { get; set; } = new AttributeCollection();
        public Vertex2d Origin { get; internal set; }
        public Vertex2d Destination => Twin.Origin;
        public HalfEdge2d Twin { get; internal set; }
        public HalfEdge2d Next { get; internal set; }
        public HalfEdge2d Prev { get; internal set; }
        public Face2d IncidentFace { get; internal set; }

        IVertex<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.Origin => Origin;
        IVertex<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.Destination => Destination;
        IHalfEdge<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.Twin => Twin;
        IHalfEdge<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.Next => Next;
        IHalfEdge<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.Prev => Prev;
        IFace<Point2d, Line2d> IHalfEdge<Point2d, Line2d>.IncidentFace => IncidentFace;

        public Vector2d ToVector() => Destination.Location - Origin.Location;
        public Line2d ToLine2d() => new Line2d(Origin.Location.Duplicate(), Destination.Location.Duplicate());

        private Line2d _edgeLine;
        /// <summary>
        /// The undirected edge as one line shared by the half-edge and its twin (so edges seen from
        /// both faces compare equal); it runs along the twin that was asked first.
        /// </summary>
        public Line2d OriginalEdge
        {
            get
            {
                if (_edgeLine == null)
                {
                    _edgeLine = Twin?._edgeLine ?? ToLine2d();
                    if (Twin != null) Twin._edgeLine = _edgeLine;
                }
                return _edgeLine;
            }
        }

        /// <summary>
        /// The run of half-edges joined end to end with this one along one straight line: this
        /// edge first, then the run forward (Next), then the run backward (Prev).
        /// </summary>
        public List<HalfEdge2d> GetContinuousColinearHalfedges()
        {
            var result = new List<HalfEdge2d> { this };
            var e = this;
            while (e.Next != this && IsContinuous(e, e.Next)) { e = e.Next; result.Add(e); }
            e = this;
            while (e.Prev != this && !result.Contains(e.Prev) && IsContinuous(e.Prev, e)) { e = e.Prev; result.Add(e); }
            return result;
        }

        private static bool IsContinuous(HalfEdge2d a, HalfEdge2d b)
        {
            var u = a.ToVector().Normalized();
            var v = b.ToVector().Normalized();
            return u.Dot(v) > 0 && Math.Abs(u.Cross(v)) <= Settings.ActiveSettings.AngularTolerance;
        }

        /// <summary>
        /// True when the corner at the destination, between this edge and Next, is concave seen
        /// from the incident face (the ring turns right, an inner angle above 180 degrees).
        /// </summary>
        public bool IsReflexWithNext()
        {
            var u = ToVector().Normalized();
            var v = Next.ToVector().Normalized();
            return u.Cross(v) < -Settings.ActiveSettings.AngularTolerance;
        }

        /// <summary>Ray from the origin, backwards along the edge.</summary>
        public Ray2d GetStartRay() => new Ray2d(Origin.Location.Duplicate(), ToVector().Reverse().Normalized());

        /// <summary>Ray from the destination, forwards along the edge.</summary>
        public Ray2d GetEndRay() => new Ray2d(Destination.Location.Duplicate(), ToVector().Normalized());

        public override string ToString() => $"HalfEdge2d {Origin?.Location} -> {Twin?.Origin?.Location}";
    }

    public class Face2d : IFace<Point2d, Line2d>, IBoundable2d
    {
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public AttributeCollection Attributes { get; set; } = new AttributeCollection();
        /// <summary>Openings and the outside area are void faces; the unbounded face is always void.</summary>
        public bool IsVoid { get; set; }
        public bool IsUnbounded { get; internal set; }
        /// <summary>A half-edge on the outer ring (null for the unbounded face).</summary>
        public HalfEdge2d OuterComponent { get; internal set; }
        /// <summary>One half-edge on each inner ring.</summary>
        public List<HalfEdge2d> InnerComponents { get; internal set; } = new List<HalfEdge2d>();
        internal PSub Owner { get; set; }

        IHalfEdge<Point2d, Line2d> IFace<Point2d, Line2d>.OuterComponent => OuterComponent;
        HalfEdgeList<Point2d, Line2d> IFace<Point2d, Line2d>.OuterRing =>
            OuterComponent == null ? null : new HalfEdgeList<Point2d, Line2d>(Ring(OuterComponent));

        /// <summary>The outer ring, counter-clockwise (null for the unbounded face).</summary>
        public HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> OuterRing =>
            OuterComponent == null ? null : new HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>(Ring(OuterComponent));

        /// <summary>The inner rings (holes, islands), clockwise.</summary>
        public IEnumerable<HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>> InnerRings =>
            InnerComponents.Select(h => new HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>(Ring(h))).ToList();

        internal static List<HalfEdge2d> Ring(HalfEdge2d start)
        {
            var ring = new List<HalfEdge2d>();
            var e = start;
            do { ring.Add(e); e = e.Next; } while (e != null && e != start);
            return ring;
        }

        /// <summary>All half-edges on the rings of this face.</summary>
        public IEnumerable<HalfEdge2d> GetAllHalfEdges() =>
            (OuterComponent == null ? new List<HalfEdge2d>() : Ring(OuterComponent)).Concat(InnerComponents.SelectMany(Ring));

        /// <summary>This face alone as a new PSub (its rings, holes and tails), ids kept.</summary>
        public PSub ToPSub() => SubdivisionBuilder.ExtractFace(Owner, this);

        public Rectangle2d GetBoundingRectangle(Vector2d xDirection) =>
            new Rectangle2d(GetAllHalfEdges().Select(h => h.Origin.Location), xDirection);

        public override string ToString() => $"Face2d {(IsUnbounded ? "unbounded" : IsVoid ? "void" : "solid")}";
    }
}
