// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
// The stand-in's own document file format (not the real .3dm format): settings, layers, objects
// (geometry as plain points, attributes, user data written by its Write method) and each plug-in's document data.
using System.Drawing;
using Rhino.DocObjects;
using Rhino.DocObjects.Custom;
using Rhino.Geometry;
using Rhino.PlugIns;

namespace Rhino.FileIO
{
    internal static class DocumentFile
    {
        const string Magic = "RhinoStandIn3dm";

        public static bool Write(RhinoDoc doc, string path, FileWriteOptions options)
        {
            using (var w = new BinaryWriter(File.Create(path), System.Text.Encoding.UTF8))
            {
                w.Write(Magic); w.Write(1);
                w.Write((int)doc.ModelUnitSystem); w.Write(doc.ModelAbsoluteTolerance); w.Write(doc.ModelAngleToleranceRadians); w.Write(doc.Notes ?? "");
                w.Write(doc.Layers.Count);
                foreach (var l in doc.Layers) { w.Write(l.Name ?? ""); w.Write(l.Id.ToByteArray()); w.Write(l.ParentLayerId.ToByteArray()); w.Write(l.Color.ToArgb()); w.Write(l.IsVisible); w.Write(l.IsLocked); }
                var objects = doc.Objects.Where(o => !options.WriteSelectedObjectsOnly || o.IsSelected(false) > 0).Where(o => Kind(o.Geometry) > 0).ToList();
                w.Write(objects.Count);
                foreach (var o in objects) { WriteGeometry(w, o.Geometry); WriteAttributes(w, o.Attributes, o.Id); }
                var plugIns = PlugIn.LoadedPlugIns.Where(p => p.CallShouldWrite(options)).ToList();
                w.Write(plugIns.Count);
                foreach (var p in plugIns)
                {
                    var a = new BinaryArchiveWriter();
                    p.CallWrite(doc, a, options);
                    var bytes = a.ToArray();
                    w.Write(p.Id.ToByteArray()); w.Write(bytes.Length); w.Write(bytes);
                }
            }
            return true;
        }

        public static bool Read(RhinoDoc doc, string path, FileReadOptions options)
        {
            if (!File.Exists(path)) return false;
            using (var r = new BinaryReader(File.OpenRead(path), System.Text.Encoding.UTF8))
            {
                if (r.ReadString() != Magic) return false;
                r.ReadInt32();
                var units = (UnitSystem)r.ReadInt32(); var tol = r.ReadDouble(); var angle = r.ReadDouble(); var notes = r.ReadString();
                if (options.OpenMode) { doc.ModelUnitSystem = units; doc.ModelAbsoluteTolerance = tol; doc.ModelAngleToleranceRadians = angle; doc.Notes = notes; }
                var layerMap = new Dictionary<int, int>();
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    var l = new Layer { Name = r.ReadString(), Id = new Guid(r.ReadBytes(16)), ParentLayerId = new Guid(r.ReadBytes(16)), Color = Color.FromArgb(r.ReadInt32()), IsVisible = r.ReadBoolean(), IsLocked = r.ReadBoolean() };
                    var existing = doc.Layers.Find(l.Id, true);
                    if (existing < 0) existing = doc.Layers.FindByFullPath(l.Name, -1);
                    layerMap[i] = existing >= 0 ? existing : doc.Layers.Add(l);
                }
                n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    var g = ReadGeometry(r);
                    var a = ReadAttributes(r, out var id);
                    a.LayerIndex = layerMap.TryGetValue(a.LayerIndex, out var li) && li >= 0 ? li : 0;
                    if (options.OpenMode) a.ObjectId = id;
                    doc.Objects.AddObject(RhinoObject.Create(g), a);
                }
                n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    var id = new Guid(r.ReadBytes(16));
                    var bytes = r.ReadBytes(r.ReadInt32());
                    try { PlugIn.Find(id)?.CallRead(doc, new BinaryArchiveReader(bytes), options); }
                    catch (Exception e) { RhinoApp.WriteLine($"Reading plug-in data failed: {e.Message}"); }
                }
            }
            return true;
        }

        static int Kind(GeometryBase g) => g switch { Curve _ => 1, Rhino.Geometry.Point _ => 2, Mesh _ => 3, Brep _ => 4, TextEntity _ => 5, Surface _ => 6, _ => 0 };

        static void WritePoints(BinaryWriter w, IList<Point3d> pts) { w.Write(pts.Count); foreach (var p in pts) { w.Write(p.X); w.Write(p.Y); w.Write(p.Z); } }
        static List<Point3d> ReadPoints(BinaryReader r) => Enumerable.Range(0, r.ReadInt32()).Select(_ => new Point3d(r.ReadDouble(), r.ReadDouble(), r.ReadDouble())).ToList();
        static void WritePlane(BinaryWriter w, Plane p) => WritePoints(w, new[] { p.Origin, p.Origin + p.XAxis, p.Origin + p.YAxis });
        static Plane ReadPlane(BinaryReader r) { var p = ReadPoints(r); return new Plane(p[0], p[1] - p[0], p[2] - p[0]); }

        static void WriteGeometry(BinaryWriter w, GeometryBase g)
        {
            w.Write(Kind(g));
            switch (g)
            {
                case Curve c:
                    w.Write(c.Shape.HasValue);
                    if (c.Shape is Arc a) { WritePlane(w, a.Plane); w.Write(a.Radius); w.Write(a.AngleDomain.T0); w.Write(a.AngleDomain.T1); }
                    else { WritePoints(w, c.Pts); w.Write(c is LineCurve); }
                    break;
                case Rhino.Geometry.Point p: WritePoints(w, new[] { p.Location }); break;
                case Mesh m:
                    WritePoints(w, m.V.Select(v => (Point3d)v).ToList());
                    w.Write(m.F.Count); foreach (var f in m.F) { w.Write(f.A); w.Write(f.B); w.Write(f.C); w.Write(f.D); }
                    break;
                case Brep b:
                    w.Write(b.FaceList.Count);
                    foreach (var f in b.FaceList) { WritePoints(w, f.Outer); w.Write(f.Holes.Count); foreach (var h in f.Holes) WritePoints(w, h); }
                    break;
                case TextEntity t: w.Write(t.PlainText ?? ""); WritePlane(w, t.Plane); w.Write(t.TextHeight); break;
                case Surface s: w.Write(s.Rows.Count); foreach (var row in s.Rows) WritePoints(w, row); break;
            }
            WriteUserData(w, g.UserData);
        }

        static GeometryBase ReadGeometry(BinaryReader r)
        {
            GeometryBase g;
            switch (r.ReadInt32())
            {
                case 1:
                    if (r.ReadBoolean()) { var pl = ReadPlane(r); var rad = r.ReadDouble(); g = new ArcCurve(new Arc(new Circle(pl, rad), new Interval(r.ReadDouble(), r.ReadDouble()))); }
                    else { var pts = ReadPoints(r); g = r.ReadBoolean() ? new LineCurve(pts[0], pts[pts.Count - 1]) : new PolylineCurve(pts); }
                    break;
                case 2: g = new Rhino.Geometry.Point(ReadPoints(r)[0]); break;
                case 3:
                    var m = new Mesh(); m.Vertices.AddVertices(ReadPoints(r));
                    int nf = r.ReadInt32();
                    for (int i = 0; i < nf; i++) m.Faces.AddFace(new MeshFace(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32()));
                    m.Normals.ComputeNormals(); g = m;
                    break;
                case 4:
                    var faces = Enumerable.Range(0, r.ReadInt32()).Select(_ => { var o = ReadPoints(r); var hs = Enumerable.Range(0, r.ReadInt32()).Select(__ => ReadPoints(r)).ToList(); return new BrepFace(o, hs); }).ToList();
                    g = new Brep(faces);
                    break;
                case 5: g = new TextEntity { PlainText = r.ReadString(), Plane = ReadPlane(r), TextHeight = r.ReadDouble() }; break;
                default: g = new NurbsSurface(Enumerable.Range(0, r.ReadInt32()).Select(_ => ReadPoints(r)).ToList()); break;
            }
            foreach (var u in ReadUserData(r)) g.UserData.Add(u);
            return g;
        }

        static void WriteAttributes(BinaryWriter w, ObjectAttributes a, Guid id)
        {
            w.Write(id.ToByteArray()); w.Write(a.Name ?? ""); w.Write(a.LayerIndex); w.Write(a.ObjectColor.ToArgb()); w.Write((int)a.ColorSource);
            w.Write(a.PlotColor.ToArgb()); w.Write(a.PlotWeight); w.Write(a.Visible); w.Write((int)a.Mode);
            WriteUserData(w, a.UserData);
        }
        static ObjectAttributes ReadAttributes(BinaryReader r, out Guid id)
        {
            id = new Guid(r.ReadBytes(16));
            var a = new ObjectAttributes { Name = r.ReadString(), LayerIndex = r.ReadInt32(), ObjectColor = Color.FromArgb(r.ReadInt32()), ColorSource = (ObjectColorSource)r.ReadInt32(), PlotColor = Color.FromArgb(r.ReadInt32()), PlotWeight = r.ReadDouble(), Visible = r.ReadBoolean(), Mode = (ObjectMode)r.ReadInt32() };
            if (string.IsNullOrEmpty(a.Name)) a.Name = null;
            foreach (var u in ReadUserData(r)) a.UserData.Add(u);
            return a;
        }

        static void WriteUserData(BinaryWriter w, UserDataList list)
        {
            var items = list.Where(u => u.ShouldWrite).Select(u => (type: u.GetType().AssemblyQualifiedName, data: u.DoWrite())).Where(x => x.data != null).ToList();
            w.Write(items.Count);
            foreach (var (type, data) in items) { w.Write(type); w.Write(data.Length); w.Write(data); }
        }
        static IEnumerable<UserData> ReadUserData(BinaryReader r)
        {
            var result = new List<UserData>();
            int n = r.ReadInt32();
            for (int i = 0; i < n; i++)
            {
                var typeName = r.ReadString(); var data = r.ReadBytes(r.ReadInt32());
                var type = Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName.Split(',')[0])).FirstOrDefault(t => t != null);
                if (type == null) continue;
                try
                {
                    var u = (UserData)Activator.CreateInstance(type, true);
                    if (u.DoRead(data)) result.Add(u);
                }
                catch (Exception e) { RhinoApp.WriteLine($"User data {type.Name} could not be read: {e.Message}"); }
            }
            return result;
        }
    }
}
