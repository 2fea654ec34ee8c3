// Builds planar subdivisions: a plain O(n^2) segment arrangement with tolerance (split at crossings,
// snap close points, merge overlaps), face tracing, hole nesting and id carry-over from a previous PSub.
using STUDIO.Core.DataStructures.Maps;

namespace STUDIO.Core.Geometry.Subdivision
{
    internal class Seg
    {
        public double AX, AY, BX, BY;
        public Seg(double ax, double ay, double bx, double by) { AX = ax; AY = ay; BX = bx; BY = by; }
        public Seg(Point2d a, Point2d b) : this(a.X, a.Y, b.X, b.Y) { }

        public static IEnumerable<Seg> FromPolygon(Polygon polygon)
        {
            var pts = polygon?.Points ?? new List<Point2d>();
            for (int i = 0; i < pts.Count; i++)
            {
                var a = pts[i];
                var b = pts[(i + 1) % pts.Count];
                yield return new Seg(a, b);
            }
        }

        public static IEnumerable<Seg> FromPSub(PSub psub) => psub.GetEdges().Select(l => new Seg(l.PointA, l.PointB));
    }

    /// <summary>Plain 2-D helpers on coordinates.</summary>
    internal static class Geo
    {
        public static double Tol => Settings.ActiveSettings.AbsoluteTolerance;

        public static double DistToSeg(double px, double py, double ax, double ay, double bx, double by)
        {
            double dx = bx - ax, dy = by - ay, l2 = dx * dx + dy * dy;
            double t = l2 <= 0 ? 0 : Math.Max(0, Math.Min(1, ((px - ax) * dx + (py - ay) * dy) / l2));
            double cx = ax + t * dx - px, cy = ay + t * dy - py;
            return Math.Sqrt(cx * cx + cy * cy);
        }

        /// <summary>Even-odd test of a point against a closed ring of points.</summary>
        public static bool InPolygon(Point2d p, IList<Point2d> ring)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                var a = ring[i]; var b = ring[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        public static double SignedArea(IList<Point2d> ring)
        {
            double s = 0;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                s += (ring[j].X * ring[i].Y) - (ring[i].X * ring[j].Y);
            return s / 2;
        }

        /// <summary>
        /// A point well inside the region bounded by the given rings (even-odd): the middle of the
        /// widest inside span found on horizontal lines between the ring vertices.
        /// </summary>
        public static Point2d InteriorPoint(List<List<Point2d>> rings)
        {
            var ys = rings.SelectMany(r => r.Select(p => p.Y)).Distinct().OrderBy(y => y).ToList();
            Point2d best = null; double bestScore = -1;
            for (int k = 0; k + 1 < ys.Count; k++)
            {
                double h = ys[k + 1] - ys[k];
                if (h <= Tolerance.ZeroLength) continue;
                double y = (ys[k] + ys[k + 1]) / 2;
                var xs = new List<double>();
                foreach (var r in rings)
                    for (int i = 0, j = r.Count - 1; i < r.Count; j = i++)
                    {
                        var a = r[i]; var b = r[j];
                        if ((a.Y > y) != (b.Y > y)) xs.Add(a.X + (y - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                    }
                xs.Sort();
                for (int i = 0; i + 1 < xs.Count; i += 2)
                {
                    double score = Math.Min(xs[i + 1] - xs[i], h);
                    if (score > bestScore) { bestScore = score; best = new Point2d((xs[i] + xs[i + 1]) / 2, y); }
                }
            }
            return best;
        }
    }

    internal static class SubdivisionBuilder
    {
        /// <summary>
        /// Subdivision of the segments with fresh ids. Bounded faces are solid unless isSolid says
        /// otherwise at an interior point; the unbounded face is void.
        /// </summary>
        public static PSub Build(IEnumerable<Seg> segments, Func<Point2d, bool> isSolid)
        {
            double tol = Geo.Tol;
            var segs = segments.Where(s => Math.Sqrt((s.BX - s.AX) * (s.BX - s.AX) + (s.BY - s.AY) * (s.BY - s.AY)) > tol).ToList();

            // 1. Vertices: endpoints first, then crossings, each snapped to an existing vertex within tolerance.
            var px = new List<double>(); var py = new List<double>();
            int V(double x, double y)
            {
                for (int i = 0; i < px.Count; i++)
                    if (Math.Abs(px[i] - x) <= tol && Math.Abs(py[i] - y) <= tol && Math.Sqrt((px[i] - x) * (px[i] - x) + (py[i] - y) * (py[i] - y)) <= tol)
                        return i;
                px.Add(x); py.Add(y);
                return px.Count - 1;
            }
            foreach (var s in segs) { V(s.AX, s.AY); V(s.BX, s.BY); }
            for (int i = 0; i < segs.Count; i++)
                for (int j = i + 1; j < segs.Count; j++)
                {
                    var a = segs[i]; var b = segs[j];
                    double d1x = a.BX - a.AX, d1y = a.BY - a.AY, d2x = b.BX - b.AX, d2y = b.BY - b.AY;
                    double l1 = Math.Sqrt(d1x * d1x + d1y * d1y), l2 = Math.Sqrt(d2x * d2x + d2y * d2y);
                    double den = d1x * d2y - d1y * d2x;
                    if (Math.Abs(den) <= Tolerance.ZeroLength * l1 * l2) continue; // parallel: overlaps are found below
                    double ex = b.AX - a.AX, ey = b.AY - a.AY;
                    double t = (ex * d2y - ey * d2x) / den, u = (ex * d1y - ey * d1x) / den;
                    if (t < -tol / l1 || t > 1 + tol / l1 || u < -tol / l2 || u > 1 + tol / l2) continue;
                    V(a.AX + d1x * t, a.AY + d1y * t);
                }

            // 2. Split every segment at the vertices lying on it; overlapping pieces merge into one edge.
            var edges = new HashSet<(int, int)>();
            foreach (var s in segs)
            {
                double dx = s.BX - s.AX, dy = s.BY - s.AY, l2 = dx * dx + dy * dy;
                var on = new List<(double t, int k)>();
                for (int k = 0; k < px.Count; k++)
                    if (Geo.DistToSeg(px[k], py[k], s.AX, s.AY, s.BX, s.BY) <= tol)
                        on.Add((((px[k] - s.AX) * dx + (py[k] - s.AY) * dy) / l2, k));
                on.Sort((p, q) => p.t.CompareTo(q.t));
                for (int i = 0; i + 1 < on.Count; i++)
                {
                    int u = on[i].k, w = on[i + 1].k;
                    if (u != w) edges.Add((Math.Min(u, w), Math.Max(u, w)));
                }
            }
            return BuildTopology(px, py, edges, isSolid);
        }

        private static PSub BuildTopology(List<double> px, List<double> py, HashSet<(int, int)> edges, Func<Point2d, bool> isSolid)
        {
            var psub = new PSub();
            var verts = new Dictionary<int, Vertex2d>();
            Vertex2d Vx(int k) => verts.TryGetValue(k, out var v) ? v : (verts[k] = new Vertex2d(new Point2d(px[k], py[k])));
            var halfEdges = new List<HalfEdge2d>();
            var outgoing = new Dictionary<Vertex2d, List<HalfEdge2d>>();
            foreach (var (a, b) in edges.OrderBy(e => e.Item1).ThenBy(e => e.Item2))
            {
                var va = Vx(a); var vb = Vx(b);
                var h1 = new HalfEdge2d { Origin = va };
                var h2 = new HalfEdge2d { Origin = vb, Twin = h1 };
                h1.Twin = h2;
                halfEdges.Add(h1); halfEdges.Add(h2);
                foreach (var h in new[] { h1, h2 })
                {
                    if (!outgoing.TryGetValue(h.Origin, out var list)) outgoing[h.Origin] = list = new List<HalfEdge2d>();
                    list.Add(h);
                    h.Origin.IncidentEdge ??= h;
                }
            }

            // 3. Next: at the destination, the outgoing half-edge just clockwise from the twin.
            foreach (var list in outgoing.Values)
                list.Sort((p, q) => Angle(p).CompareTo(Angle(q)));
            foreach (var h in halfEdges)
            {
                var list = outgoing[h.Twin.Origin];
                int i = list.IndexOf(h.Twin);
                var next = list[(i - 1 + list.Count) % list.Count];
                h.Next = next; next.Prev = h;
            }

            // 4. Cycles, components and faces.
            var parent = new Dictionary<Vertex2d, Vertex2d>();
            Vertex2d Find(Vertex2d v) { while (parent.TryGetValue(v, out var p) && p != v) v = p; return v; }
            foreach (var h in halfEdges)
            {
                var ra = Find(h.Origin); var rb = Find(h.Twin.Origin);
                if (ra != rb) parent[ra] = rb;
            }
            var cycles = new List<List<HalfEdge2d>>();
            var done = new HashSet<HalfEdge2d>();
            foreach (var h in halfEdges)
                if (!done.Contains(h))
                {
                    var ring = Face2d.Ring(h);
                    foreach (var e in ring) done.Add(e);
                    cycles.Add(ring);
                }
            double tol = Geo.Tol;
            var outer = new List<(List<HalfEdge2d> ring, List<Point2d> pts, double area, Face2d face)>();
            var inner = new List<List<HalfEdge2d>>();
            foreach (var c in cycles)
            {
                var pts = c.Select(e => e.Origin.Location).ToList();
                double area = Geo.SignedArea(pts);
                if (area > 0.5 * tol * tol) outer.Add((c, pts, area, new Face2d { OuterComponent = c[0] }));
                else inner.Add(c);
            }
            var unbounded = new Face2d { IsUnbounded = true, IsVoid = true };
            foreach (var o in outer)
                foreach (var e in o.ring) e.IncidentFace = o.face;
            foreach (var c in inner)
            {
                var comp = Find(c[0].Origin);
                var p = c[0].Origin.Location;
                var host = outer.Where(o => Find(o.ring[0].Origin) != comp && Geo.InPolygon(p, o.pts))
                                .OrderBy(o => o.area).Select(o => o.face).FirstOrDefault() ?? unbounded;
                host.InnerComponents.Add(c[0]);
                foreach (var e in c) e.IncidentFace = host;
            }
            // The unbounded face comes last, so callers taking Faces.First() get a bounded face.
            var faces = outer.Select(o => o.face).ToList();
            faces.Add(unbounded);
            if (isSolid != null)
                foreach (var f in faces.Where(f => !f.IsUnbounded))
                {
                    var s = SamplePoint(f);
                    f.IsVoid = s == null || !isSolid(s);
                }
            psub.SetComponents(verts.Values, halfEdges, faces);
            return psub;
        }

        private static double Angle(HalfEdge2d h)
        {
            var v = h.ToVector();
            return Math.Atan2(v.Y, v.X);
        }

        /// <summary>A point inside a bounded face (off its edges), or null.</summary>
        public static Point2d SamplePoint(Face2d f) =>
            Geo.InteriorPoint(new[] { f.OuterComponent }.Concat(f.InnerComponents)
                .Select(h => Face2d.Ring(h).Select(e => e.Origin.Location).ToList()).ToList());

        /// <summary>True when the point lies inside the bounded face (inside its outer ring, outside its inner rings, off its edges).</summary>
        public static bool InFace(Face2d f, Point2d p)
        {
            if (f.IsUnbounded || f.OuterComponent == null) return false;
            if (f.GetAllHalfEdges().Any(h => Geo.DistToSeg(p.X, p.Y, h.Origin.Location.X, h.Origin.Location.Y, h.Destination.Location.X, h.Destination.Location.Y) <= Geo.Tol)) return false;
            if (!Geo.InPolygon(p, Face2d.Ring(f.OuterComponent).Select(e => e.Origin.Location).ToList())) return false;
            return !f.InnerComponents.Any(h => Geo.InPolygon(p, Face2d.Ring(h).Select(e => e.Origin.Location).ToList()));
        }

        /// <summary>The face of the subdivision that holds the point (the unbounded face when no bounded one does).</summary>
        public static Face2d Locate(PSub psub, Point2d p) =>
            psub.Faces.FirstOrDefault(f => !f.IsUnbounded && InFace(f, p)) ?? psub.Faces.FirstOrDefault(f => f.IsUnbounded);

        /// <summary>
        /// Builds a subdivision of the segments and carries ids over from the old one: a vertex at
        /// the same place keeps its id; a half-edge lying on an old half-edge (same direction) keeps
        /// the old id (the piece nearest the old origin keeps it, other pieces get new ids); a face
        /// keeps the id of the old face holding its interior point (the largest piece keeps it).
        /// The map receives old id -> new ids for every old half-edge and face (no entry target when
        /// removed). Faces are solid by isSolid, or else as the old face was (void outside it).
        /// </summary>
        public static PSub Rebuild(PSub old, IEnumerable<Seg> segments, Func<Point2d, bool> isSolid, IdMap map, out HashSet<Guid> unmatchedHalfEdges)
        {
            double tol = Geo.Tol;
            var psub = Build(segments, null);
            psub.Id = old.Id;
            unmatchedHalfEdges = new HashSet<Guid>();

            foreach (var v in psub.Vertices)
            {
                var o = old.Vertices.FirstOrDefault(ov => ov.Location.DistanceTo(v.Location) <= tol);
                if (o != null) { v.Id = o.Id; v.Attributes = o.Attributes?.Duplicate(); }
            }

            var pieces = new Dictionary<HalfEdge2d, List<HalfEdge2d>>();
            foreach (var h in psub.HalfEdges)
            {
                var a = h.Origin.Location; var b = h.Destination.Location; var d = h.ToVector();
                var o = old.HalfEdges.FirstOrDefault(oh =>
                {
                    var oa = oh.Origin.Location; var ob = oh.Destination.Location;
                    return Geo.DistToSeg(a.X, a.Y, oa.X, oa.Y, ob.X, ob.Y) <= tol && Geo.DistToSeg(b.X, b.Y, oa.X, oa.Y, ob.X, ob.Y) <= tol
                        && d.Dot(oh.ToVector()) > 0;
                });
                if (o == null) continue;
                if (!pieces.TryGetValue(o, out var list)) pieces[o] = list = new List<HalfEdge2d>();
                list.Add(h);
            }
            foreach (var oh in old.HalfEdges)
            {
                if (!pieces.TryGetValue(oh, out var list)) { map?.AddForward(oh.Id, Enumerable.Empty<Guid>()); continue; }
                var first = list.OrderBy(h => h.Origin.Location.DistanceTo(oh.Origin.Location)).First();
                first.Id = oh.Id;
                foreach (var h in list) { h.Attributes = oh.Attributes?.Duplicate(); map?.Add(oh.Id, h.Id); }
            }

            var oldUnbounded = old.Faces.FirstOrDefault(f => f.IsUnbounded);
            var newUnbounded = psub.Faces.First(f => f.IsUnbounded);
            var byOld = new Dictionary<Face2d, List<(Face2d face, double area)>>();
            foreach (var f in psub.Faces.Where(f => !f.IsUnbounded))
            {
                var s = SamplePoint(f);
                var o = s == null ? oldUnbounded : Locate(old, s);
                f.IsVoid = isSolid != null ? (s == null || !isSolid(s)) : (o == null || o.IsVoid);
                if (o == null || o.IsUnbounded) continue;
                if (!byOld.TryGetValue(o, out var list)) byOld[o] = list = new List<(Face2d, double)>();
                list.Add((f, Geo.SignedArea(Face2d.Ring(f.OuterComponent).Select(e => e.Origin.Location).ToList())));
            }
            if (oldUnbounded != null)
            {
                newUnbounded.Id = oldUnbounded.Id;
                newUnbounded.Attributes = oldUnbounded.Attributes?.Duplicate();
                map?.Add(oldUnbounded.Id, newUnbounded.Id);
            }
            foreach (var of in old.Faces.Where(f => !f.IsUnbounded))
            {
                if (!byOld.TryGetValue(of, out var list)) { map?.AddForward(of.Id, Enumerable.Empty<Guid>()); continue; }
                list.OrderByDescending(x => x.area).First().face.Id = of.Id;
                foreach (var (f, _) in list) { f.Attributes = of.Attributes?.Duplicate(); map?.Add(of.Id, f.Id); }
            }

            var matched = new HashSet<HalfEdge2d>(pieces.Values.SelectMany(l => l));
            unmatchedHalfEdges = new HashSet<Guid>(psub.HalfEdges.Where(h => !matched.Contains(h)).Select(h => h.Id));
            psub.SetComponents(psub.Vertices.ToList(), psub.HalfEdges.ToList(), psub.Faces.ToList());
            return psub;
        }

        /// <summary>The face alone as a new PSub: its ring edges (with tails); the face stays solid, everything else is void.</summary>
        public static PSub ExtractFace(PSub owner, Face2d face)
        {
            var segs = new List<Seg>();
            var seen = new HashSet<Guid>();
            foreach (var h in face.GetAllHalfEdges())
            {
                if (seen.Contains(h.Twin.Id)) continue;
                seen.Add(h.Id);
                segs.Add(new Seg(h.Origin.Location, h.Destination.Location));
            }
            return Rebuild(owner, segs, p => InFace(face, p), null, out _);
        }
    }
}
