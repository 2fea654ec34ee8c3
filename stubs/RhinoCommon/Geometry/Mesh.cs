// Stand-in for RhinoCommon (Rhino is not available here): plain data and math only.
// A mesh is a vertex list and a triangle/quad face list; normals and topology are computed from them.
using Rhino.DocObjects;
using Rhino.Geometry.Collections;

namespace Rhino.Geometry
{
    [Serializable]
    public struct MeshFace : IEquatable<MeshFace>
    {
        public int A, B, C, D;
        public MeshFace(int a, int b, int c) { A = a; B = b; C = c; D = c; }
        public MeshFace(int a, int b, int c, int d) { A = a; B = b; C = c; D = d; }
        public bool IsTriangle => C == D;
        public MeshFace Flip() => IsTriangle ? new MeshFace(A, C, B) : new MeshFace(A, D, C, B);
        internal int[] Corners => IsTriangle ? new[] { A, B, C } : new[] { A, B, C, D };
        public bool Equals(MeshFace o) => A == o.A && B == o.B && C == o.C && D == o.D;
        public override bool Equals(object obj) => obj is MeshFace f && Equals(f);
        public override int GetHashCode() => A ^ (B << 8) ^ (C << 16) ^ (D << 24);
    }

    /// <summary>
    /// Holds no settings here, and CreateFromBrep ignores the instance it is given, while in
    /// RhinoCommon these parameters control the density and refinement of the mesh.
    /// </summary>
    public class MeshingParameters
    {
        public MeshingParameters() { }
    }

    [Serializable]
    public class Mesh : GeometryBase
    {
        internal List<Point3f> V = new List<Point3f>();
        internal List<MeshFace> F = new List<MeshFace>();
        internal List<Vector3f> N = new List<Vector3f>();
        internal List<Vector3f> FN = new List<Vector3f>();

        public Mesh() { }
        public override ObjectType ObjectType => ObjectType.Mesh;
        public override bool IsValid => V.Count > 0 && F.Count > 0 && F.All(f => f.Corners.All(i => i >= 0 && i < V.Count));
        public MeshVertexList Vertices => new MeshVertexList(this);
        public MeshFaceList Faces => new MeshFaceList(this);
        public MeshVertexNormalList Normals => new MeshVertexNormalList(this);
        public MeshFaceNormalList FaceNormals => new MeshFaceNormalList(this);
        public MeshTopologyEdgeList TopologyEdges => new MeshTopologyEdgeList(this);

        internal Vector3d FaceNormal(MeshFace f)
        {
            var c = f.Corners.Select(i => (Point3d)V[i]).ToArray();
            var n = f.IsTriangle ? Vector3d.CrossProduct(c[1] - c[0], c[2] - c[0]) : Vector3d.CrossProduct(c[2] - c[0], c[3] - c[1]);
            n.Unitize();
            return n;
        }

        public void Append(Mesh other)
        {
            if (other == null) return;
            int offset = V.Count;
            bool normals = N.Count == V.Count && other.N.Count == other.V.Count;
            V.AddRange(other.V);
            if (normals) N.AddRange(other.N); else N.Clear();
            F.AddRange(other.F.Select(f => new MeshFace(f.A + offset, f.B + offset, f.C + offset, f.D + offset)));
            FN.Clear();
        }
        public void Append(IEnumerable<Mesh> meshes) { foreach (var m in meshes) Append(m); }

        /// <summary>Drops vertices no face uses.</summary>
        public bool Compact()
        {
            var used = F.SelectMany(f => f.Corners).Distinct().OrderBy(i => i).ToList();
            var map = new Dictionary<int, int>();
            for (int i = 0; i < used.Count; i++) map[used[i]] = i;
            bool normals = N.Count == V.Count;
            V = used.Select(i => V[i]).ToList();
            N = normals ? used.Select(i => N[i]).ToList() : new List<Vector3f>();
            F = F.Select(f => new MeshFace(map[f.A], map[f.B], map[f.C], map[f.D])).ToList();
            return true;
        }
        /// <summary>Splits shared vertices where the faces meet at more than the angle (0 = every shared vertex).</summary>
        public void Unweld(double angleToleranceRadians, bool modifyNormals)
        {
            // angleToleranceRadians is not read here: every face always gets its own copies of its
            // corners, as with an angle of 0, while RhinoCommon splits vertices only where
            // neighbouring faces meet at more than the angle.
            var nv = new List<Point3f>(); var nf = new List<MeshFace>();
            foreach (var f in F)
            {
                var c = f.Corners.Select(i => { nv.Add(V[i]); return nv.Count - 1; }).ToArray();
                nf.Add(c.Length == 3 ? new MeshFace(c[0], c[1], c[2]) : new MeshFace(c[0], c[1], c[2], c[3]));
            }
            V = nv; F = nf; N.Clear();
            if (modifyNormals) Normals.ComputeNormals();
        }
        public void RebuildNormals() { FaceNormals.ComputeFaceNormals(); Normals.ComputeNormals(); }
        /// <summary>Turns faces so neighbours agree with the first face (walk over shared edges).</summary>
        public int UnifyNormals()
        {
            int flipped = 0;
            if (F.Count == 0) return 0;
            var done = new bool[F.Count]; var queue = new Queue<int>(); done[0] = true; queue.Enqueue(0);
            while (queue.Count > 0)
            {
                var fi = queue.Dequeue(); var c = F[fi].Corners;
                for (int j = 0; j < F.Count; j++)
                {
                    if (done[j]) continue;
                    var d = F[j].Corners;
                    for (int e = 0; e < c.Length; e++)
                    {
                        int a = c[e], b = c[(e + 1) % c.Length];
                        bool same = false, opposite = false;
                        for (int k = 0; k < d.Length; k++)
                        {
                            int x = d[k], y = d[(k + 1) % d.Length];
                            if (Same(x, a) && Same(y, b)) same = true;
                            if (Same(x, b) && Same(y, a)) opposite = true;
                        }
                        if (!same && !opposite) continue;
                        if (same) { F[j] = F[j].Flip(); flipped++; }
                        done[j] = true; queue.Enqueue(j); break;
                    }
                }
            }
            if (flipped > 0) RebuildNormals();
            return flipped;
        }
        bool Same(int i, int j) => i == j || ((Point3d)V[i]).DistanceTo(V[j]) <= 1e-9;
        public Mesh DuplicateMesh() => (Mesh)Duplicate();
        /// <summary>Edges where the two faces meet at a crease (more than 1 degree), and naked edges.</summary>
        public Line[] GetHardEdges()
        {
            var te = TopologyEdges; var r = new List<Line>();
            for (int i = 0; i < te.Count; i++)
            {
                var faces = te.GetConnectedFaces(i);
                if (faces.Length != 2 || Vector3d.VectorAngle(FaceNormal(F[faces[0]]), FaceNormal(F[faces[1]])) > RhinoMath.ToRadians(1)) r.Add(te.EdgeLine(i));
            }
            return r.ToArray();
        }

        protected internal override IEnumerable<Point3d> BoundingPoints() => V.Select(p => (Point3d)p);
        protected internal override bool MorphPoints(Func<Point3d, Point3d> f) { V = V.Select(p => (Point3f)f(p)).ToList(); if (N.Count > 0) Normals.ComputeNormals(); FN.Clear(); return true; }
        protected override void ApplyTransform(Transform xform)
        {
            V = V.Select(p => (Point3f)(xform * (Point3d)p)).ToList();
            if (N.Count > 0) Normals.ComputeNormals();
            FN.Clear();
        }
        protected override void CopyFrom(GeometryBase source)
        {
            base.CopyFrom(source);
            var m = (Mesh)source;
            V = new List<Point3f>(m.V); F = new List<MeshFace>(m.F); N = new List<Vector3f>(m.N); FN = new List<Vector3f>(m.FN);
        }

        // ---- creators ----
        /// <summary>Triangulates each planar Brep face (ear clipping of its outer loop; holes are bridged into it).</summary>
        public static Mesh[] CreateFromBrep(Brep brep, MeshingParameters meshingParameters)
        {
            if (brep == null) return null;
            return brep.FaceList.Select(f =>
            {
                var m = new Mesh();
                // Each face is treated as flat and meshed in its FacePlane from its loop points
                // alone, while RhinoCommon meshes curved faces by sampling their surfaces.
                var pl = f.FacePlane;
                var loop = Bridge(f.Outer.Take(f.Outer.Count - 1).ToList(), f.Holes.Select(h => h.Take(h.Count - 1).ToList()).ToList(), pl);
                m.V.AddRange(loop.Select(p => (Point3f)p));
                foreach (var t in EarClip(loop, pl)) m.F.Add(new MeshFace(t[0], t[1], t[2]));
                m.Normals.ComputeNormals();
                return m;
            }).ToArray();
        }
        public static Mesh CreateFromClosedPolyline(Polyline polyline)
        {
            if (polyline == null || polyline.Count < 4) return null;
            var pts = polyline.Take(polyline.Count - 1).ToList();
            if (Plane.FitPlaneToPoints(pts, out var pl) != PlaneFitResult.Success) return null;
            if (Curve.SignedArea(polyline, pl) < 0) pl.Flip();
            var m = new Mesh();
            m.V.AddRange(pts.Select(p => (Point3f)p));
            foreach (var t in EarClip(pts, pl)) m.F.Add(new MeshFace(t[0], t[1], t[2]));
            m.Normals.ComputeNormals();
            return m;
        }

        // Joins each hole to the outer loop by a bridge to its nearest outer vertex, giving one simple loop.
        static List<Point3d> Bridge(List<Point3d> outer, List<List<Point3d>> holes, Plane pl)
        {
            var loop = new List<Point3d>(outer);
            if (Curve.SignedArea(Closed(loop), pl) < 0) loop.Reverse();
            foreach (var h0 in holes)
            {
                var h = new List<Point3d>(h0);
                if (Curve.SignedArea(Closed(h), pl) > 0) h.Reverse();
                int bi = 0, bj = 0; double best = double.MaxValue;
                for (int i = 0; i < loop.Count; i++) for (int j = 0; j < h.Count; j++) { var d = loop[i].DistanceTo(h[j]); if (d < best) { best = d; bi = i; bj = j; } }
                var ins = new List<Point3d>();
                for (int k = 0; k <= h.Count; k++) ins.Add(h[(bj + k) % h.Count]);
                ins.Add(loop[bi]);
                loop.InsertRange(bi + 1, ins);
            }
            return loop;
        }
        static List<Point3d> Closed(List<Point3d> l) { var r = new List<Point3d>(l); if (r.Count > 0) r.Add(r[0]); return r; }

        static List<int[]> EarClip(List<Point3d> pts, Plane pl)
        {
            var idx = Enumerable.Range(0, pts.Count).ToList();
            var uv = pts.Select(p => { pl.ClosestParameter(p, out var u, out var v); return new Point2d(u, v); }).ToList();
            if (SignedArea2d(uv, idx) < 0) idx.Reverse();
            var tris = new List<int[]>();
            int guard = 0;
            while (idx.Count > 3 && guard++ < 10000)
            {
                bool clipped = false;
                for (int k = 0; k < idx.Count; k++)
                {
                    int a = idx[(k + idx.Count - 1) % idx.Count], b = idx[k], c = idx[(k + 1) % idx.Count];
                    if (Cross(uv[a], uv[b], uv[c]) <= 1e-15) continue;
                    bool inside = false;
                    foreach (var o in idx)
                        if (o != a && o != b && o != c && uv[o] != uv[a] && uv[o] != uv[b] && uv[o] != uv[c] && InTri(uv[o], uv[a], uv[b], uv[c])) { inside = true; break; }
                    if (inside) continue;
                    tris.Add(new[] { a, b, c }); idx.RemoveAt(k); clipped = true; break;
                }
                if (!clipped) { tris.Add(new[] { idx[0], idx[1], idx[2] }); idx.RemoveAt(1); }
            }
            if (idx.Count == 3) tris.Add(idx.ToArray());
            return tris;
        }
        static double SignedArea2d(List<Point2d> uv, List<int> idx) { double a = 0; for (int i = 0; i < idx.Count; i++) { var p = uv[idx[i]]; var q = uv[idx[(i + 1) % idx.Count]]; a += p.X * q.Y - q.X * p.Y; } return a / 2; }
        static double Cross(Point2d a, Point2d b, Point2d c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        static bool InTri(Point2d p, Point2d a, Point2d b, Point2d c) => Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0;
    }
}

namespace Rhino.Geometry.Collections
{
    public class MeshVertexList : IEnumerable<Point3f>
    {
        readonly Mesh _m;
        internal MeshVertexList(Mesh m) { _m = m; }
        public int Add(Point3d vertex) { _m.V.Add((Point3f)vertex); return _m.V.Count - 1; }
        public int Add(Point3f vertex) { _m.V.Add(vertex); return _m.V.Count - 1; }
        public int Add(float x, float y, float z) => Add(new Point3f(x, y, z));
        public void AddVertices(IEnumerable<Point3d> vertices) { foreach (var v in vertices) Add(v); }
        public IEnumerator<Point3f> GetEnumerator() => _m.V.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MeshFaceList : IEnumerable<MeshFace>
    {
        readonly Mesh _m;
        internal MeshFaceList(Mesh m) { _m = m; }
        public int Count => _m.F.Count;
        public int AddFace(int a, int b, int c) => AddFace(new MeshFace(a, b, c));
        public int AddFace(int a, int b, int c, int d) => AddFace(new MeshFace(a, b, c, d));
        public int AddFace(MeshFace face) { _m.F.Add(face); _m.FN.Clear(); return _m.F.Count - 1; }
        public IEnumerator<MeshFace> GetEnumerator() => _m.F.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MeshVertexNormalList : IEnumerable<Vector3f>
    {
        readonly Mesh _m;
        internal MeshVertexNormalList(Mesh m) { _m = m; }
        /// <summary>Vertex normal = normalised sum of the normals of the faces using the vertex.</summary>
        public bool ComputeNormals()
        {
            var sums = new Vector3d[_m.V.Count];
            foreach (var f in _m.F) { var n = _m.FaceNormal(f); foreach (var i in f.Corners) sums[i] += n; }
            _m.N = sums.Select(s => { s.Unitize(); return new Vector3f((float)s.X, (float)s.Y, (float)s.Z); }).ToList();
            return true;
        }
        public IEnumerator<Vector3f> GetEnumerator() => _m.N.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MeshFaceNormalList : IEnumerable<Vector3f>
    {
        readonly Mesh _m;
        internal MeshFaceNormalList(Mesh m) { _m = m; }
        public Vector3f this[int index] => _m.FN[index];
        public bool ComputeFaceNormals()
        {
            _m.FN = _m.F.Select(f => { var n = _m.FaceNormal(f); return new Vector3f((float)n.X, (float)n.Y, (float)n.Z); }).ToList();
            return true;
        }
        public IEnumerator<Vector3f> GetEnumerator() => _m.FN.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Edges between topological vertices (vertices at the same location count as one).</summary>
    public class MeshTopologyEdgeList
    {
        readonly List<(Point3d a, Point3d b, List<int> faces)> _edges = new List<(Point3d, Point3d, List<int>)>();
        internal MeshTopologyEdgeList(Mesh m)
        {
            for (int fi = 0; fi < m.F.Count; fi++)
            {
                var c = m.F[fi].Corners;
                for (int k = 0; k < c.Length; k++)
                {
                    Point3d a = m.V[c[k]], b = m.V[c[(k + 1) % c.Length]];
                    var e = _edges.FindIndex(x => (x.a.DistanceTo(a) <= 1e-9 && x.b.DistanceTo(b) <= 1e-9) || (x.a.DistanceTo(b) <= 1e-9 && x.b.DistanceTo(a) <= 1e-9));
                    if (e >= 0) _edges[e].faces.Add(fi); else _edges.Add((a, b, new List<int> { fi }));
                }
            }
        }
        public int Count => _edges.Count;
        public Line EdgeLine(int topologyEdgeIndex) => new Line(_edges[topologyEdgeIndex].a, _edges[topologyEdgeIndex].b);
        public int[] GetConnectedFaces(int topologyEdgeIndex) => _edges[topologyEdgeIndex].faces.ToArray();
    }
}
