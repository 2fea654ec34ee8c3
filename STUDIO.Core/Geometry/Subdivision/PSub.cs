// Planar subdivision: a 2-D doubly connected edge list of vertices, half-edges and faces keyed by id.
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace STUDIO.Core.Geometry.Subdivision
{
    /// <summary>
    /// A planar subdivision in plane-local 2-D coordinates. Every half-edge has a twin, next,
    /// previous and incident face. Bounded faces have a counter-clockwise outer ring; the one
    /// unbounded face has no outer ring, is void, and its inner rings trace the outline of the graph.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(PSubJsonConverter))]
    public class PSub : Dcel<Point2d, Line2d>, IGeometry2d, IBoundable2d
    {
        public Guid Id { get; internal set; } = Guid.NewGuid();
        public new ComponentCollection<Vertex2d> Vertices { get; private set; } = new ComponentCollection<Vertex2d>();
        public new ComponentCollection<HalfEdge2d> HalfEdges { get; private set; } = new ComponentCollection<HalfEdge2d>();
        public new ComponentCollection<Face2d> Faces { get; private set; } = new ComponentCollection<Face2d>();

        public PSub() { }

        /// <summary>A deep copy of the given subdivision, with the same ids.</summary>
        public PSub(Dcel<Point2d, Line2d> dcel)
        {
            var source = (PSub)dcel;
            Id = source.Id;
            var vs = new Dictionary<Vertex2d, Vertex2d>();
            var hs = new Dictionary<HalfEdge2d, HalfEdge2d>();
            var fs = new Dictionary<Face2d, Face2d>();
            foreach (var v in source.Vertices)
                vs[v] = new Vertex2d(v.Location.Duplicate()) { Id = v.Id, Attributes = v.Attributes?.Duplicate() };
            foreach (var h in source.HalfEdges)
                hs[h] = new HalfEdge2d { Id = h.Id, Attributes = h.Attributes?.Duplicate() };
            foreach (var f in source.Faces)
                fs[f] = new Face2d { Id = f.Id, Attributes = f.Attributes?.Duplicate(), IsVoid = f.IsVoid, IsUnbounded = f.IsUnbounded, Owner = this };
            foreach (var v in source.Vertices)
                vs[v].IncidentEdge = v.IncidentEdge == null ? null : hs[v.IncidentEdge];
            foreach (var h in source.HalfEdges)
            {
                var n = hs[h];
                n.Origin = vs[h.Origin]; n.Twin = hs[h.Twin]; n.Next = hs[h.Next]; n.Prev = hs[h.Prev];
                n.IncidentFace = fs[h.IncidentFace];
            }
            foreach (var f in source.Faces)
            {
                fs[f].OuterComponent = f.OuterComponent == null ? null : hs[f.OuterComponent];
                fs[f].InnerComponents = f.InnerComponents.Select(h => hs[h]).ToList();
            }
            foreach (var v in source.Vertices) Vertices.Add(vs[v]);
            foreach (var h in source.HalfEdges) HalfEdges.Add(hs[h]);
            foreach (var f in source.Faces) Faces.Add(fs[f]);
        }

        public new PSub Duplicate() => new PSub(this);

        protected override IEnumerable<IVertex<Point2d, Line2d>> GetVertices() => Vertices;
        protected override IEnumerable<IHalfEdge<Point2d, Line2d>> GetHalfEdges() => HalfEdges;
        protected override IEnumerable<IFace<Point2d, Line2d>> GetFaces() => Faces;
        protected override Dcel<Point2d, Line2d> DuplicateDcel() => Duplicate();

        /// <summary>Subdivision of a network of lines: the lines are split at their crossings and every closed region becomes a face.</summary>
        public static PSub FromLines(IEnumerable<Line2d> lines) =>
            SubdivisionBuilder.Build(lines.Where(l => l != null).Select(l => new Seg(l.PointA, l.PointB)), null);

        /// <summary>Subdivision of a boundary polygon with openings: the area inside the boundary and outside every opening is solid, the openings are void faces.</summary>
        public static PSub FromPolygons(Polygon outer, IEnumerable<Polygon> holes)
        {
            var holeList = (holes ?? Enumerable.Empty<Polygon>()).Where(h => h != null).ToList();
            var segs = Seg.FromPolygon(outer).Concat(holeList.SelectMany(Seg.FromPolygon));
            var outerPts = outer.Points;
            var holePts = holeList.Select(h => h.Points).ToList();
            return SubdivisionBuilder.Build(segs, p => Geo.InPolygon(p, outerPts) && !holePts.Any(h => Geo.InPolygon(p, h)));
        }

        /// <summary>One line per edge (the two half-edges of an edge give one line).</summary>
        public IEnumerable<Line2d> GetEdges()
        {
            var seen = new HashSet<Guid>();
            foreach (var h in HalfEdges)
            {
                if (seen.Contains(h.Twin.Id)) continue;
                seen.Add(h.Id);
                yield return h.ToLine2d();
            }
        }

        public bool TryGetHalfEdge(Guid id, out HalfEdge2d halfEdge) => HalfEdges.TryGet(id, out halfEdge);
        public bool TryGetFace(Guid id, out Face2d face) => Faces.TryGet(id, out face);
        public bool TryGetVertex(Guid id, out Vertex2d vertex) => Vertices.TryGet(id, out vertex);

        public Rectangle2d GetBoundingRectangle(Vector2d xDirection) =>
            new Rectangle2d(Vertices.Select(v => v.Location), xDirection);

        public void Transform(Transform2d transform)
        {
            foreach (var v in Vertices) v.Location.Transform(transform);
        }

        public override string ToString() =>
            $"PSub ({Faces.Count(f => !f.IsVoid)} faces, {HalfEdges.Count / 2} edges, {Vertices.Count} vertices)";

        internal void SetComponents(IEnumerable<Vertex2d> vertices, IEnumerable<HalfEdge2d> halfEdges, IEnumerable<Face2d> faces)
        {
            Vertices = new ComponentCollection<Vertex2d>(vertices);
            HalfEdges = new ComponentCollection<HalfEdge2d>(halfEdges);
            Faces = new ComponentCollection<Face2d>(faces);
            foreach (var f in Faces) f.Owner = this;
        }

        /// <summary>The unbounded face.</summary>
        internal Face2d Unbounded => Faces.First(f => f.IsUnbounded);
    }
}
