// Operations that return a new PSub and record old -> new ids in ChangeMap.
using STUDIO.Core.DataStructures.Maps;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;

namespace STUDIO.Core.Geometry.Subdivision.Operations
{
    /// <summary>
    /// An edit of a PSub. Execute returns a new PSub (the input is left as it was); ChangeMap then
    /// maps each old half-edge and face id to the ids that replace it (an id that is unchanged maps
    /// to itself; a split id maps to all its pieces, the first of which keeps the old id).
    /// </summary>
    public abstract class PSubOperation
    {
        protected PSub Source { get; }
        public IdMap ChangeMap { get; protected set; } = new IdMap();

        protected PSubOperation(Dcel<Point2d, Line2d> psub)
        {
            Source = (PSub)psub ?? throw new ArgumentNullException(nameof(psub));
        }

        public abstract PSub Execute();

        /// <summary>The source with the segments added as edges; sets ChangeMap.</summary>
        protected PSub AddSegments(IEnumerable<Line2d> lines, out HashSet<Guid> newHalfEdges)
        {
            ChangeMap = new IdMap();
            var segs = Seg.FromPSub(Source).Concat(lines.Where(l => l != null).Select(l => new Seg(l.PointA, l.PointB)));
            return SubdivisionBuilder.Rebuild(Source, segs, null, ChangeMap, out newHalfEdges);
        }
    }

    /// <summary>Adds lines as edges: they are split where they cross edges and split the faces they cross.</summary>
    public class AddEdges : PSubOperation
    {
        public List<Line2d> Lines { get; }
        private HashSet<Guid> _newIds = new HashSet<Guid>();
        private PSub _result;

        public AddEdges(Dcel<Point2d, Line2d> psub, IEnumerable<Line2d> lines) : base(psub)
        {
            Lines = lines?.ToList() ?? new List<Line2d>();
        }

        public override PSub Execute() => _result = AddSegments(Lines, out _newIds);

        /// <summary>The half-edges (both sides) that lie on the added lines and on no old edge.</summary>
        public IEnumerable<HalfEdge2d> GetNewEdges() =>
            _result == null ? Enumerable.Empty<HalfEdge2d>() : _result.HalfEdges.Where(h => _newIds.Contains(h.Id)).ToList();
    }

    /// <summary>Adds edges made from rays: each ray is cut against the PSub and its line strategy picks the segments.</summary>
    public class AddRays : PSubOperation
    {
        public List<Tuple<Ray2d, IRayLineStrategy>> Rays { get; }
        private AddEdges _addEdges;

        public AddRays(Dcel<Point2d, Line2d> psub, IEnumerable<Tuple<Ray2d, IRayLineStrategy>> rays) : base(psub)
        {
            Rays = rays?.ToList() ?? new List<Tuple<Ray2d, IRayLineStrategy>>();
        }

        public AddRays(Dcel<Point2d, Line2d> psub, IEnumerable<Tuple<Ray2d, Intersect.Rays.RayLineStrategies.IRayLineStrategy>> rays)
            : this(psub, rays?.Select(p => new Tuple<Ray2d, IRayLineStrategy>(p.Item1, p.Item2))) { }

        public override PSub Execute()
        {
            var lines = new List<Line2d>();
            foreach (var pair in Rays.Where(p => p?.Item1 != null))
            {
                var hits = new RayPSubIntersection(pair.Item1, Source).IntersectionResults;
                lines.AddRange((pair.Item2 ?? new SpanOrigin()).GetLines(hits, pair.Item1).Where(l => l != null));
            }
            _addEdges = new AddEdges(Source, lines);
            var result = _addEdges.Execute();
            ChangeMap = _addEdges.ChangeMap;
            return result;
        }

        public IEnumerable<HalfEdge2d> GetNewEdges() => _addEdges?.GetNewEdges() ?? Enumerable.Empty<HalfEdge2d>();
    }

    /// <summary>
    /// Splits the incident face of a half-edge with a parallel edge at the given distance inside the
    /// face (on the left of the half-edge), running across the face from boundary to boundary.
    /// The half-edge keeps its id, and its incident face is then the strip between the two edges.
    /// </summary>
    public class OffsetEdge : PSubOperation
    {
        public Guid HalfEdgeId { get; }
        public double Distance { get; }

        public OffsetEdge(Dcel<Point2d, Line2d> psub, Guid halfEdgeId, double distance) : base(psub)
        {
            HalfEdgeId = halfEdgeId;
            Distance = distance;
        }

        public override PSub Execute()
        {
            if (!Source.TryGetHalfEdge(HalfEdgeId, out var he))
                throw new ArgumentException($"The PSub has no half-edge {HalfEdgeId}.");
            var dir = he.ToVector().Normalized();
            var mid = he.ToLine2d().PointAtParameter(0.5);
            var origin = mid - dir.GetNormal() * Distance;
            if (!SubdivisionBuilder.InFace(he.IncidentFace, origin))
                throw new InvalidOperationException("The offset lies outside the face of the half-edge.");
            var line = new RayPSubIntersection(new Ray2d(origin, dir), Source).GetIntersectionLine(new SpanOrigin());
            if (line == null) throw new InvalidOperationException("The offset edge does not cross the face.");
            return AddSegments(new[] { line }, out _);
        }
    }

    /// <summary>Extends a half-edge past its destination (Forward) or its origin until it meets an edge, at most MaxLength.</summary>
    public class ExtendEdge : PSubOperation
    {
        public HalfEdge2d HalfEdge { get; }
        public double MaxLength { get; set; } = double.MaxValue;
        public bool Forward { get; set; } = true;

        public ExtendEdge(Dcel<Point2d, Line2d> psub, IHalfEdge<Point2d, Line2d> halfEdge) : base(psub)
        {
            HalfEdge = Source.HalfEdges[halfEdge.Id];
        }

        public override PSub Execute()
        {
            var ray = Forward ? HalfEdge.GetEndRay() : HalfEdge.GetStartRay();
            IRayLineStrategy strategy = MaxLength < double.MaxValue ? new FixedLength(MaxLength, true) : new FirstPositive(true);
            var line = new RayPSubIntersection(ray, Source).GetIntersectionLine(strategy);
            return AddSegments(line == null ? new Line2d[0] : new[] { line }, out _);
        }
    }

    /// <summary>
    /// At every concave corner of a solid face, extends one of the two edges of the corner into the
    /// face up to the first edge it meets. Of the two, the edge along PreferredExtensionDirection
    /// (default: the y axis) is extended; the other one is a secondary concave half-edge.
    /// Extensions shorter than the threshold are left out.
    /// </summary>
    public class ExtendConcaveEdges : PSubOperation
    {
        public double Threshold { get; }
        public Vector2d PreferredExtensionDirection { get; set; }
        /// <summary>After Execute: ids (in the result) of the corner half-edges that were not extended.</summary>
        public List<Guid> SecondaryConcaveHalfEdgeIds { get; private set; } = new List<Guid>();

        public ExtendConcaveEdges(Dcel<Point2d, Line2d> psub, double threshold) : base(psub)
        {
            Threshold = threshold;
        }

        public override PSub Execute()
        {
            var preferred = (PreferredExtensionDirection ?? Vector2d.WorldY).Normalized();
            var lines = new List<Line2d>();
            var secondary = new List<Guid>();
            foreach (var face in Source.Faces.Where(f => !f.IsVoid && !f.IsUnbounded))
                foreach (var e in face.GetAllHalfEdges().ToList())
                {
                    if (!e.IsReflexWithNext()) continue;
                    var n = e.Next;
                    bool extendIncoming = Math.Abs(e.ToVector().Normalized().Dot(preferred)) >= Math.Abs(n.ToVector().Normalized().Dot(preferred));
                    var ray = extendIncoming ? e.GetEndRay() : n.GetStartRay();
                    secondary.Add(extendIncoming ? n.Id : e.Id);
                    var line = new RayPSubIntersection(ray, Source).GetIntersectionLine(new FirstPositive(true));
                    if (line != null && line.Length >= Threshold) lines.Add(line);
                }
            var result = AddSegments(lines, out _);
            SecondaryConcaveHalfEdgeIds = secondary.SelectMany(id => ChangeMap.GetForward(id)).Distinct().Where(id => result.HalfEdges.Contains(id)).ToList();
            return result;
        }
    }
}
