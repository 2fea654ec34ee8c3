// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// Surfaces are grids of points (bilinear patches); a Brep is a set of planar polygon faces, each with an
// outer loop and optional inner loops (holes). Kernel operations give the simplest usable result and say so.
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    /// <summary>A surface held as a grid of points: Rows[i][j], u along j, v along i; evaluated bilinearly.</summary>
    [Serializable]
    public class Surface : GeometryBase
    {
        internal List<List<Point3d>> Rows = new List<List<Point3d>>();
        internal Interval U = new Interval(0, 1), V = new Interval(0, 1);
        protected Surface() { }
        internal Surface(List<List<Point3d>> rows) { Rows = rows; }
        public override ObjectType ObjectType => ObjectType.Surface;
        public override bool IsValid => Rows.Count >= 2 && Rows[0].Count >= 2;
        public Interval Domain(int direction) => direction == 0 ? U : V;
        public virtual Point3d PointAt(double u, double v)
        {
            if (!IsValid) return Point3d.Unset;
            var fu = RhinoMath.Clamp(U.NormalizedParameterAt(u), 0, 1) * (Rows[0].Count - 1);
            var fv = RhinoMath.Clamp(V.NormalizedParameterAt(v), 0, 1) * (Rows.Count - 1);
            int j = Math.Min((int)fu, Rows[0].Count - 2), i = Math.Min((int)fv, Rows.Count - 2);
            double s = fu - j, t = fv - i;
            var a = new Line(Rows[i][j], Rows[i][j + 1]).PointAt(s);
            var b = new Line(Rows[i + 1][j], Rows[i + 1][j + 1]).PointAt(s);
            return new Line(a, b).PointAt(t);
        }
        public virtual Vector3d NormalAt(double u, double v)
        {
            var du = (U.Length == 0 ? 1 : U.Length) * 1e-4; var dv = (V.Length == 0 ? 1 : V.Length) * 1e-4;
            var uu = RhinoMath.Clamp(u, U.Min, U.Max - du); var vv = RhinoMath.Clamp(v, V.Min, V.Max - dv);
            var p = PointAt(uu, vv);
            var n = Vector3d.CrossProduct(PointAt(uu + du, vv) - p, PointAt(uu, vv + dv) - p);
            n.Unitize();
            return n;
        }
        public bool IsPlanar() => IsPlanar(RhinoMath.ZeroTolerance * 1e3);
        public bool IsPlanar(double tolerance) => TryGetPlane(out _, tolerance);
        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance * 1e3);
        public virtual bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            var pts = Rows.SelectMany(r => r).ToList();
            if (pts.Count < 3 || Plane.FitPlaneToPoints(pts, out var fit) != PlaneFitResult.Success) return false;
            if (!pts.All(p => Math.Abs(fit.DistanceTo(p)) <= Math.Max(tolerance, 1e-9))) return false;
            var o = PointAt(U.T0, V.T0);
            plane = new Plane(o, PointAt(U.T1, V.T0) - o, PointAt(U.T0, V.T1) - o);
            if (plane.ZAxis * NormalAt(U.Mid, V.Mid) < 0) plane.Flip();
            return true;
        }
        public virtual Brep ToBrep() => Brep.CreateFromSurface(this);
        protected internal override IEnumerable<Point3d> BoundingPoints() => Rows.SelectMany(r => r);
        protected override void ApplyTransform(Transform xform) { foreach (var r in Rows) for (int i = 0; i < r.Count; i++) r[i] = xform * r[i]; }
        protected internal override bool MorphPoints(Func<Point3d, Point3d> f) { Rows = Rows.Select(r => r.Select(f).ToList()).ToList(); return true; }
        protected override void CopyFrom(GeometryBase source) { base.CopyFrom(source); Rows = ((Surface)source).Rows.Select(r => new List<Point3d>(r)).ToList(); }

    }

    [Serializable]
    public class NurbsSurface : Surface
    {
        internal NurbsSurface(List<List<Point3d>> rows) : base(rows) { }
    }

    [Serializable]
    public class PlaneSurface : Surface
    {
        public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents)
            : base(new List<List<Point3d>> { new List<Point3d> { plane.PointAt(xExtents.T0, yExtents.T0), plane.PointAt(xExtents.T1, yExtents.T0) }, new List<Point3d> { plane.PointAt(xExtents.T0, yExtents.T1), plane.PointAt(xExtents.T1, yExtents.T1) } })
        { U = xExtents; V = yExtents; }
    }

    /// <summary>A planar face of a Brep; the outer loop and holes are closed polylines.</summary>
    [Serializable]
    public class BrepFace : Surface
    {
        internal Brep Owner;
        internal List<Point3d> Outer;
        internal List<List<Point3d>> Holes = new List<List<Point3d>>();
        internal BrepFace(List<Point3d> outer, IEnumerable<List<Point3d>> holes)
        {
            Outer = Close(outer);
            if (holes != null) Holes = holes.Select(Close).ToList();
            RebuildGrid();
        }
        static List<Point3d> Close(List<Point3d> pts)
        {
            var r = new List<Point3d>(pts);
            if (r.Count > 0 && r[0].DistanceTo(r[r.Count - 1]) > RhinoMath.ZeroTolerance) r.Add(r[0]);
            return r;
        }
        /// <summary>Face plane: origin at the first vertex, normal by the loop's winding (Newell).</summary>
        internal Plane FacePlane
        {
            get
            {
                var n = Vector3d.Zero;
                for (int i = 0; i < Outer.Count - 1; i++) { var a = Outer[i]; var b = Outer[i + 1]; n += new Vector3d((a.Y - b.Y) * (a.Z + b.Z), (a.Z - b.Z) * (a.X + b.X), (a.X - b.X) * (a.Y + b.Y)); }
                if (n.IsTiny(1e-15)) return Plane.Unset;
                var x = Outer[1] - Outer[0];
                var y = Vector3d.CrossProduct(n, x);
                return new Plane(Outer[0], x, y);
            }
        }
        internal void RebuildGrid()
        {
            // The face's surface is the bounding rectangle of the outer loop in the face plane.
            var pl = FacePlane;
            if (!pl.IsValid) { Rows = new List<List<Point3d>>(); return; }
            var bb = new BoundingBox(Outer, Geometry.Transform.ChangeBasis(Plane.WorldXY, pl));
            var ps = new PlaneSurface(pl, new Interval(bb.Min.X, bb.Max.X), new Interval(bb.Min.Y, bb.Max.Y));
            Rows = ps.Rows; U = ps.Domain(0); V = ps.Domain(1);
        }
        public override Vector3d NormalAt(double u, double v) { var n = FacePlane.ZAxis; return OrientationIsReversed ? -n : n; }
        public override bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = FacePlane;
            if (!plane.IsValid) return false;
            var p = plane;
            return Outer.All(q => Math.Abs(p.DistanceTo(q)) <= Math.Max(tolerance, 1e-6));
        }
        public bool OrientationIsReversed { get; internal set; }
        public int FaceIndex => Owner?.FaceList.IndexOf(this) ?? -1;
        public override ComponentIndex ComponentIndex() => new ComponentIndex(ComponentIndexType.BrepFace, FaceIndex);
        public IEnumerable<BrepLoop> Loops => Owner?.Loops.Where(l => l.Face == this) ?? Enumerable.Empty<BrepLoop>();
        /// <summary>
        /// duplicateMeshes is ignored in this stub, which keeps no render meshes on faces;
        /// RhinoCommon copies the face's meshes when it is true.
        /// </summary>
        public Brep DuplicateFace(bool duplicateMeshes) => new Brep(new[] { Copy() });
        public override Brep ToBrep() => DuplicateFace(false);
        internal BrepFace Copy() => new BrepFace(Outer, Holes) { OrientationIsReversed = OrientationIsReversed };
        internal void Flip() { Outer.Reverse(); foreach (var h in Holes) h.Reverse(); RebuildGrid(); }
        protected internal override IEnumerable<Point3d> BoundingPoints() => Outer;
        protected override void ApplyTransform(Transform xform)
        {
            for (int i = 0; i < Outer.Count; i++) Outer[i] = xform * Outer[i];
            foreach (var h in Holes) for (int i = 0; i < h.Count; i++) h[i] = xform * h[i];
            RebuildGrid();
        }

        /// <summary>Sweeps the face along a straight path: the face, its moved copy (caps) and side quads.</summary>
        public Brep CreateExtrusion(Curve pathCurve, bool cap)
        {
            var v = pathCurve.PointAtEnd - pathCurve.PointAtStart;
            var faces = new List<BrepFace>();
            void Sides(List<Point3d> loop)
            {
                for (int i = 0; i < loop.Count - 1; i++)
                    faces.Add(new BrepFace(new List<Point3d> { loop[i + 1], loop[i], loop[i] + v, loop[i + 1] + v }, null));
            }
            Sides(Outer);
            foreach (var h in Holes) Sides(h);
            if (cap)
            {
                var bottom = Copy(); bottom.Flip();
                var top = Copy(); top.Transform(Geometry.Transform.Translation(v));
                faces.Add(bottom); faces.Add(top);
            }
            var b = new Brep(faces);
            if (b.SolidOrientation == BrepSolidOrientation.Inward) b.Flip();
            return b;
        }
    }

    [Serializable]
    public class BrepLoop
    {
        internal BrepLoop(BrepFace face, List<Point3d> points, BrepLoopType type) { Face = face; Points = points; LoopType = type; }
        internal List<Point3d> Points;
        public BrepFace Face { get; }
        public BrepLoopType LoopType { get; }
        public Curve To3dCurve() => new PolylineCurve(Points);
    }

    [Serializable]
    public class BrepVertex : Point
    {
        internal BrepVertex(Point3d location, int index) : base(location) { VertexIndex = index; }
        public int VertexIndex { get; }
        public override ComponentIndex ComponentIndex() => new ComponentIndex(ComponentIndexType.BrepVertex, VertexIndex);
    }

    [Serializable]
    public class BrepEdge : LineCurve
    {
        internal BrepEdge(Line line, int index, int[] faces) : base(line) { EdgeIndex = index; Faces = faces; }
        public int EdgeIndex { get; }
        public override ComponentIndex ComponentIndex() => new ComponentIndex(ComponentIndexType.BrepEdge, EdgeIndex);
        internal int[] Faces;
        public int Valence => Faces.Length;
    }

    [Serializable]
    public class Brep : GeometryBase
    {
        internal List<BrepFace> FaceList = new List<BrepFace>();
        public Brep() { }
        internal Brep(IEnumerable<BrepFace> faces) { foreach (var f in faces) AddFace(f); }
        internal void AddFace(BrepFace f) { f.Owner = this; FaceList.Add(f); }

        public override ObjectType ObjectType => ObjectType.Brep;
        public override bool IsValid => FaceList.Count > 0 && FaceList.All(f => f.Outer.Count >= 4);
        public BrepFaceList Faces => new BrepFaceList(FaceList);
        public BrepSurfaceList Surfaces => new BrepSurfaceList(FaceList);
        internal IEnumerable<BrepLoop> LoopSeq => FaceList.SelectMany(f => new[] { new BrepLoop(f, f.Outer, BrepLoopType.Outer) }.Concat(f.Holes.Select(h => new BrepLoop(f, h, BrepLoopType.Inner))));
        public BrepLoopList Loops => new BrepLoopList(LoopSeq.ToList());
        /// <summary>Distinct polygon corner points.</summary>
        public BrepVertexList Vertices
        {
            get
            {
                var pts = new List<Point3d>();
                foreach (var p in FaceList.SelectMany(f => f.Outer.Concat(f.Holes.SelectMany(h => h))))
                    if (!pts.Any(q => q.DistanceTo(p) <= 1e-9)) pts.Add(p);
                return new BrepVertexList(pts.Select((p, i) => new BrepVertex(p, i)).ToList());
            }
        }
        /// <summary>Distinct polygon sides with the faces that use them.</summary>
        public BrepEdgeList Edges
        {
            get
            {
                var edges = new List<(Point3d a, Point3d b, List<int> f)>();
                for (int fi = 0; fi < FaceList.Count; fi++)
                    foreach (var loop in new[] { FaceList[fi].Outer }.Concat(FaceList[fi].Holes))
                        for (int i = 0; i < loop.Count - 1; i++)
                        {
                            var a = loop[i]; var b = loop[i + 1];
                            var e = edges.FindIndex(x => (x.a.DistanceTo(a) <= 1e-9 && x.b.DistanceTo(b) <= 1e-9) || (x.a.DistanceTo(b) <= 1e-9 && x.b.DistanceTo(a) <= 1e-9));
                            if (e >= 0) edges[e].f.Add(fi); else edges.Add((a, b, new List<int> { fi }));
                        }
                return new BrepEdgeList(edges.Select((e, i) => new BrepEdge(new Line(e.a, e.b), i, e.f.ToArray())).ToList());
            }
        }
        public bool IsSolid => FaceList.Count > 0 && Edges.All(e => e.Valence == 2);
        /// <summary>Outward when the enclosed signed volume is positive.</summary>
        public BrepSolidOrientation SolidOrientation
        {
            get
            {
                if (!IsSolid) return BrepSolidOrientation.None;
                var v = SignedVolume();
                return v > 0 ? BrepSolidOrientation.Outward : v < 0 ? BrepSolidOrientation.Inward : BrepSolidOrientation.Unknown;
            }
        }
        double SignedVolume()
        {
            double v = 0;
            foreach (var f in FaceList)
                foreach (var loop in new[] { f.Outer }.Concat(f.Holes))
                    for (int i = 1; i < loop.Count - 2; i++)
                        v += (Vector3d)loop[0] * Vector3d.CrossProduct((Vector3d)loop[i], (Vector3d)loop[i + 1]) / 6.0;
            return v;
        }
        public void Flip() { foreach (var f in FaceList) f.Flip(); }
        /// <summary>True for six quad faces whose corners form a box.</summary>
        public bool IsBox() => FaceList.Count == 6 && FaceList.All(f => f.Outer.Count == 5 && f.Holes.Count == 0) && Vertices.Count == 8 && IsSolid;
        /// <summary>Nothing to repair in a polygon B-rep.</summary>
        public bool Repair(double tolerance) => IsValid;
        /// <summary>Needs a geometry kernel to merge faces; this stand-in keeps the faces as they are.</summary>
        public bool MergeCoplanarFaces(double tolerance) => false;
        public Brep DuplicateBrep() => (Brep)Duplicate();
        public Curve[] DuplicateEdgeCurves() => Edges.Select(e => (Curve)new LineCurve(e.Line)).ToArray();
        /// <summary>Moves the given vertices (BrepVertex component indices) and every face corner at them.</summary>
        public bool TransformComponent(IEnumerable<ComponentIndex> components, Transform xform, double tolerance, double timeLimit, bool useMultipleThreads)
        {
            // Only BrepVertex components are moved here; edge and face indices are skipped, and
            // tolerance, timeLimit and useMultipleThreads are ignored. RhinoCommon's
            // TransformComponent also moves edges and faces.
            var verts = Vertices;
            var moved = components.Where(c => c.ComponentIndexType == ComponentIndexType.BrepVertex && c.Index >= 0 && c.Index < verts.Count).Select(c => verts[c.Index].Location).ToList();
            foreach (var f in FaceList)
            {
                foreach (var loop in new[] { f.Outer }.Concat(f.Holes))
                    for (int i = 0; i < loop.Count; i++)
                        if (moved.Any(m => m.DistanceTo(loop[i]) <= 1e-9)) loop[i] = xform * loop[i];
                f.RebuildGrid();
            }
            return true;
        }
        /// <summary>Needs a geometry kernel. Simplest usable result: the Brep unsplit, as one piece.</summary>
        public Brep[] Split(IEnumerable<Brep> cutters, double intersectionTolerance) => new[] { DuplicateBrep() };

        protected internal override IEnumerable<Point3d> BoundingPoints() => FaceList.SelectMany(f => f.Outer);
        protected override void ApplyTransform(Transform xform) { foreach (var f in FaceList) f.Transform(xform); }
        protected internal override bool MorphPoints(Func<Point3d, Point3d> map)
        {
            foreach (var f in FaceList) { f.Outer = f.Outer.Select(map).ToList(); f.Holes = f.Holes.Select(h => h.Select(map).ToList()).ToList(); f.RebuildGrid(); }
            return true;
        }
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            FaceList = new List<BrepFace>();
            foreach (var f in ((Brep)source).FaceList) AddFace(f.Copy());
        }

        // ---- creators ----
        internal static Brep CreateFromBox(Point3d[] c)
        {
            var faces = new[] { new[] { 0, 3, 2, 1 }, new[] { 4, 5, 6, 7 }, new[] { 0, 1, 5, 4 }, new[] { 1, 2, 6, 5 }, new[] { 2, 3, 7, 6 }, new[] { 3, 0, 4, 7 } };
            var b = new Brep(faces.Select(f => new BrepFace(f.Select(i => c[i]).ToList(), null)));
            if (b.SolidOrientation == BrepSolidOrientation.Inward) b.Flip();
            return b;
        }
        public static Brep CreateFromBox(BoundingBox box) => box.ToBrep();
        /// <summary>One face on the surface's outline (planar surfaces; a curved grid is approximated by its border).</summary>
        public static Brep CreateFromSurface(Surface surface)
        {
            if (surface == null || !surface.IsValid) return null;
            if (surface is BrepFace bf) return bf.DuplicateFace(false);
            var r = surface.Rows;
            var outline = new List<Point3d>(r[0]);
            outline.AddRange(r.Skip(1).Select(row => row[row.Count - 1]));
            outline.AddRange(Enumerable.Reverse(r[r.Count - 1]).Skip(1));
            outline.AddRange(r.Take(r.Count - 1).Reverse().Select(row => row[0]).Skip(1));
            // RhinoCommon's CreateFromSurface makes a one-face Brep from any surface. This stub
            // does so only for planar grids and grids two points wide, and splits other grids into
            // several faces.
            if (surface.Rows[0].Count > 2 && !surface.IsPlanar())
            {
                // A non-planar grid becomes one quad face per grid cell.
                var faces = new List<BrepFace>();
                for (int i = 0; i < r.Count - 1; i++)
                    for (int j = 0; j < r[i].Count - 1; j++)
                        faces.Add(new BrepFace(new List<Point3d> { r[i][j], r[i][j + 1], r[i + 1][j + 1], r[i + 1][j] }, null));
                return new Brep(faces);
            }
            return new Brep(new[] { new BrepFace(outline, null) });
        }

        /// <summary>Planar faces from closed planar curves; a curve lying inside another becomes its hole.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = inputLoops?.Where(c => c != null && c.IsClosed && c.IsPlanar(Math.Max(tolerance, 1e-9))).ToList() ?? new List<Curve>();
            if (loops.Count == 0) return null;
            var result = new List<Brep>();
            var used = new HashSet<Curve>();
            foreach (var outer in loops.OrderByDescending(c => { c.TryGetPlane(out var p); return Math.Abs(Curve.SignedArea(c.Pts, p)); }))
            {
                if (used.Contains(outer)) continue;
                used.Add(outer);
                outer.TryGetPlane(out var plane);
                var holes = loops.Where(h => !used.Contains(h) && h.Pts.All(p => Math.Abs(plane.DistanceTo(p)) <= Math.Max(tolerance, 1e-6) && Curve.PolygonContains(outer.Pts, p, plane))).ToList();
                foreach (var h in holes) used.Add(h);
                var o = new List<Point3d>(outer.Pts);
                if (Curve.SignedArea(o, plane) < 0) o.Reverse();
                var hs = holes.Select(h => { var l = new List<Point3d>(h.Pts); if (Curve.SignedArea(l, plane) > 0) l.Reverse(); return l; });
                result.Add(new Brep(new[] { new BrepFace(o, hs) }));
            }
            return result.ToArray();
        }
        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);

        /// <summary>Faces of all inputs; pieces that share an edge end in one Brep, disconnected pieces stay apart.</summary>
        public static Brep[] JoinBreps(IEnumerable<Brep> brepsToJoin, double tolerance)
        {
            var faces = brepsToJoin?.Where(b => b != null).SelectMany(b => b.FaceList.Select(f => f.Copy())).ToList() ?? new List<BrepFace>();
            if (faces.Count == 0) return Array.Empty<Brep>();
            var group = Enumerable.Range(0, faces.Count).ToArray();
            int Find(int i) { while (group[i] != i) i = group[i] = group[group[i]]; return i; }
            bool ShareEdge(BrepFace a, BrepFace b)
            {
                for (int i = 0; i < a.Outer.Count - 1; i++)
                    for (int j = 0; j < b.Outer.Count - 1; j++)
                        if ((a.Outer[i].DistanceTo(b.Outer[j + 1]) <= tolerance && a.Outer[i + 1].DistanceTo(b.Outer[j]) <= tolerance) ||
                            (a.Outer[i].DistanceTo(b.Outer[j]) <= tolerance && a.Outer[i + 1].DistanceTo(b.Outer[j + 1]) <= tolerance)) return true;
                return false;
            }
            for (int i = 0; i < faces.Count; i++)
                for (int j = i + 1; j < faces.Count; j++)
                    if (Find(i) != Find(j) && ShareEdge(faces[i], faces[j])) group[Find(i)] = Find(j);
            return faces.Select((f, i) => (f, g: Find(i))).GroupBy(x => x.g).Select(g => new Brep(g.Select(x => x.f))).ToArray();
        }

        /// <summary>Ruled loft between consecutive curves with matching point counts: one quad per pair of segments.</summary>
        public static Brep[] CreateFromLoft(IEnumerable<Curve> curves, Point3d start, Point3d end, LoftType loftType, bool closed)
        {
            // start, end and loftType are ignored, so every loft here is ruled straight between
            // matching curve points. Curves with differing point counts give an empty result.
            // RhinoCommon honours the loft type and end points and fits curves with different
            // structure.
            var cs = curves.Where(c => c != null).ToList();
            if (cs.Count < 2) return Array.Empty<Brep>();
            var faces = new List<BrepFace>();
            for (int k = 0; k < cs.Count - 1 + (closed ? 1 : 0); k++)
            {
                var a = cs[k].Pts; var b = cs[(k + 1) % cs.Count].Pts;
                if (a.Count != b.Count) return Array.Empty<Brep>();
                for (int i = 0; i < a.Count - 1; i++)
                    faces.Add(new BrepFace(new List<Point3d> { a[i], a[i + 1], b[i + 1], b[i] }, null));
            }
            return new[] { new Brep(faces) };
        }

        /// <summary>Needs a geometry kernel. Simplest usable result: null (no offset solid); callers keep the original.</summary>
        public static Brep[] CreateOffsetBrep(Brep brep, double distance, bool solid, bool extend, double tolerance, out Brep[] outBlends, out Brep[] outWalls)
        {
            outBlends = Array.Empty<Brep>(); outWalls = Array.Empty<Brep>();
            return null;
        }
        /// <summary>Needs a geometry kernel for solids. Done here only for planar faces: a face of the second set that lies in
        /// a face of the first set and inside its outer loop becomes a hole of it; everything else is left unchanged.</summary>
        public static Brep[] CreateBooleanDifference(IEnumerable<Brep> firstSet, IEnumerable<Brep> secondSet, double tolerance)
        {
            var result = firstSet?.Where(b => b != null).Select(b => b.DuplicateBrep()).ToArray();
            if (result == null) return null;
            var cutters = secondSet?.Where(b => b != null).SelectMany(b => b.FaceList).ToList() ?? new List<BrepFace>();
            var tol = Math.Max(tolerance, 1e-9);
            foreach (var f in result.SelectMany(b => b.FaceList))
            {
                var pl = f.FacePlane;
                if (!pl.IsValid) continue;
                foreach (var g in cutters)
                {
                    if (!g.Outer.All(p => Math.Abs(pl.DistanceTo(p)) <= tol && Curve.PolygonContains(f.Outer, p, pl))) continue;
                    var hole = new List<Point3d>(g.Outer);
                    if (Curve.SignedArea(hole, pl) > 0) hole.Reverse();
                    f.Holes.Add(hole);
                }
                f.RebuildGrid();
            }
            return result;
        }
    }


    /// <summary>A planar profile (closed curve, with inner profiles as holes) extruded along its plane normal.</summary>
    [Serializable]
    public class Extrusion : Surface
    {
        internal Curve Profile; internal List<Curve> Inner = new List<Curve>(); internal double Height; internal bool Capped;
        Vector3d Direction { get { Profile.TryGetPlane(out var p); var n = p.ZAxis; if (Profile.ClosedCurveOrientation(p) == CurveOrientation.Clockwise) n = -n; return n * Height; } }
        public override Brep ToBrep() => ToBrep(false);
        public Brep ToBrep(bool splitKinkyFaces)
        {
            // splitKinkyFaces is ignored in this stub; RhinoCommon uses it to split faces at kinks
            // in the profile.
            var planar = Brep.CreatePlanarBreps(new[] { Profile }.Concat(Inner), RhinoMath.ZeroTolerance);
            if (planar == null || planar.Length == 0) return null;
            var line = new LineCurve(Point3d.Origin, Point3d.Origin + Direction);
            return planar[0].FaceList[0].CreateExtrusion(line, Capped);
        }
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var s = (Extrusion)source;
            Profile = s.Profile.DuplicateCurve(); Inner = s.Inner.Select(c => c.DuplicateCurve()).ToList();
        }
        protected override void ApplyTransform(Transform xform)
        {
            var tip = xform * (Profile.PointAtStart + Direction);
            base.ApplyTransform(xform);
            Profile.Transform(xform); foreach (var c in Inner) c.Transform(xform);
            Height = Profile.PointAtStart.DistanceTo(tip);
        }
    }
}
