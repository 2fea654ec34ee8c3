/*
 * Wraps a planar subdivision, stored as 2D data, together with the Rhino plane that places it in
 * space, so Grasshopper can pass, cast, preview and transform it. Each 3D query (vertices, edges,
 * faces, bounding box) maps the stored 2D geometry through Plane3d on every call instead of
 * keeping 3D copies. Values arrive through the constructors or CastFrom, which sets the
 * subdivision and its plane together from a closed planar curve, a surface or a brep. Shaded
 * preview meshes are built on the first shaded draw and cached in Meshes, while Transform moves
 * only the plane of a duplicate.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Visualization;
using STUDIO.GH.Params.Base;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PlaneStudio = STUDIO.Core.Geometry.Plane;
using Plane = Rhino.Geometry.Plane;
using Point3d = Rhino.Geometry.Point3d;
using Line = Rhino.Geometry.Line;
using Transform = Rhino.Geometry.Transform;
using Polyline = Rhino.Geometry.Polyline;

namespace STUDIO.GH.Params
{
    public class GH_PSub : GH_SerializableGeometricGoo<PSub>, IGH_PreviewData
    {
        #region Private Fields
        /// <summary>
        /// Shaded preview cache holding one mesh and one colour per non-void face; it stays null
        /// until the first DrawViewportMeshes call and is then reused on later redraws without
        /// being rebuilt.
        /// </summary>
        List<Tuple<Mesh, Color>> Meshes;
        #endregion

        #region Public Properties

        /// <summary>
        /// Frame that places the 2D subdivision in world space; every 3D property and getter reads
        /// it, so assigning a new plane moves all derived geometry.
        /// </summary>
        public Plane Plane3d { get; set; }
        public IEnumerable<Point3d> Vertices => Value.Vertices.Select(v => v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d());
        public IEnumerable<Line> HalfEdges => Value.HalfEdges.Select(e => e.ToLine2d().To3d(Plane3d.ToStudioPlane()).ToRhinoLine());
        public IEnumerable<Line> Edges => Value.GetEdges().Select(e => e.To3d(Plane3d.ToStudioPlane()).ToRhinoLine());
        /// <summary>
        /// Void faces are left out, so fewer breps can come back than Value.Faces holds.
        /// </summary>
        public IEnumerable<Brep> Faces => Value.Faces.Where(f => !f.IsVoid).Select(f => f.ToBrep(Plane3d));
        public override bool IsValid => Value != null;
        public override string TypeName => "PSub";
        public override string TypeDescription => "Planar Subdivision";
        /// <summary>
        /// Built from the mapped vertex points only.
        /// </summary>
        public BoundingBox ClippingBox => new BoundingBox(Value.Vertices.Select(v => v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d()));
        #endregion

        #region Public Methods

        /// <summary>
        /// Guid.Empty is refused with an exception, while an id that is simply not found yields
        /// Line.Unset instead of throwing; GetVertex and GetFace follow the same pattern with
        /// Point3d.Unset and null.
        /// </summary>
        public Line GetHalfEdge(Guid id)
        {
            if (id == Guid.Empty)
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

            if (!Value.TryGetHalfEdge(id, out var he))
                return Line.Unset;

            return he.ToLine2d().To3d(Plane3d.ToStudioPlane()).ToRhinoLine();
        }

        public Point3d GetVertex(Guid id)
        {
            if (id == Guid.Empty)
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

            if (!Value.TryGetVertex(id, out var v))
                return Point3d.Unset;

            return v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d();
        }

        public Brep GetFace(Guid id)
        {
            if (id == Guid.Empty)
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

            if (!Value.TryGetFace(id, out var f))
                return null;

            return f.ToBrep(Plane3d);
        }
        #endregion

        #region Constructor
        public GH_PSub() : base() { }
        public GH_PSub(PSub planarSubdivision, Plane plane3d)
        {
            Value = planarSubdivision;
            Plane3d = plane3d;
        }

        /// <summary>
        /// The lines are converted into plane3d's 2D coordinates before PSub.FromLines builds the
        /// subdivision, and the same plane is kept so the 3D accessors map results back into that
        /// frame.
        /// </summary>
        public GH_PSub(Plane plane3d, IEnumerable<Line> lines)
        {
            Plane3d = plane3d;
            var lines2d = lines.Select(l => l.ToStudioLine().To2d(plane3d.ToStudioPlane()));
            Value = PSub.FromLines(lines2d);
        }
        #endregion

        #region Casting Methods
        /// <summary>
        /// Any target type that a GH_Guid can be assigned to, GH_Guid itself among them, receives a
        /// GH_Guid carrying the subdivision's Id; other targets go to the base cast.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q).IsAssignableFrom(typeof(GH_Guid)))
            {
                target = (Q)(object)new GH_Guid(Value.Id);
                return true;
            }

            return base.CastTo(ref target);
        }
        #endregion

        #region IGH_PreviewData Members
        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (Value == null)
                return;

            // A null cache marks the first shaded draw on this instance; after that the stored
            // meshes are drawn as they are.
            if (Meshes == null)
            {
                Meshes = new List<Tuple<Mesh, Color>>();
                // One generator serves the whole build, so each face takes the next colour in its
                // sequence.
                ColorGenerator rng = new ColorGenerator();
                foreach (var face in Value.Faces.Where(f => !f.IsVoid))
                {
                    var b = face.ToBrep(Plane3d);

                    // A face whose brep conversion gives null gets no mesh and no colour.
                    if (b == null)
                        continue;

                    var col = rng.Next();
                    // Only the first mesh returned for the brep is kept.
                    var mesh = Mesh.CreateFromBrep(b, new MeshingParameters())[0];
                    mesh.RebuildNormals();
                    mesh.Compact();
                    var tuple = new Tuple<Mesh, Color>(mesh, col);
                    Meshes.Add(tuple);
                }

            }

            foreach (var tuple in Meshes)
            {
                var mat = new DisplayMaterial()
                {
                    Diffuse = tuple.Item2
                };

                args.Pipeline.DrawMeshShaded(tuple.Item1, mat);
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (Value == null)
                return;

            // Vertices are drawn as black circles of size 2 and edges as black lines, each mapped
            // through Plane3d on every redraw, unlike the cached shaded meshes.
            if (Value.Vertices != null)
            {
                foreach (var v in Value.Vertices)
                {
                    var p = v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d();
                    args.Pipeline.DrawPoint(p, Rhino.Display.PointStyle.Circle, 2, Color.Black);
                }
            }

            if (Value.HalfEdges != null)
            {
                // Edges come from GetEdges, not from the HalfEdges list that the guard above
                // checks.
                foreach (var edge in Value.GetEdges())
                {
                    var line = edge.To3d(Plane3d.ToStudioPlane()).ToRhinoLine();
                    args.Pipeline.DrawLine(line, Color.Black);
                }
            }
        }
        #endregion

        #region Overrides
        public override bool CastFrom(object source)
        {
            if (source == null)
                return false;

            if (source is GH_Curve crv)
            {
                var curve = crv.Value;

                // All four checks must pass, otherwise the curve is rejected with false; for
                // example a closed square polyline lying on the XY plane passes and becomes a
                // single polygon with an empty list of holes.
                if (curve.IsPlanar() && curve.IsClosed && curve.TryGetPolyline(out Polyline polyline) && curve.TryGetPlane(out Plane plane))
                {
                    // Polyline points are mapped into the curve's own plane, and that plane
                    // becomes Plane3d, so the 3D accessors return points where the curve lies.
                    var polygon = new Polygon(polyline.Select(pt => pt.ToStudioPoint3d().To2d(plane.ToStudioPlane())));
                    Value = PSub.FromPolygons(polygon, new List<Polygon>());
                    Plane3d = plane;
                    return true;
                }

                return false;
            }
            else if (source is GH_Surface surface)
            {
                // Any exception from the brep conversion is swallowed and the cast ends at the
                // final return false.
                try
                {
                    var brep = surface.Value;
                    return TryCastFromBrep(brep);
                }
                catch { }
            }
            else if (source is GH_Brep brepGoo)
            {
                try
                {
                    var brep = brepGoo.Value;
                    return TryCastFromBrep(brep);
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Shared by the surface and brep branches; on success both Value and Plane3d are replaced
        /// by the subdivision and plane that TryToPsub gives back.
        /// </summary>
        private bool TryCastFromBrep(Brep brep)
        {
            if (brep.TryToPsub(out var newsub, out var plane))
            {
                Value = newsub;
                Plane3d = plane.ToRhinoPlane();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Copies both the subdivision and the plane; the new instance starts with no cached
        /// preview meshes.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_PSub(Value.Duplicate(), Plane3d.Clone());
        public override IGH_GeometricGoo DuplicateGeometry() => (IGH_GeometricGoo)Duplicate();
        public override BoundingBox GetBoundingBox(Transform xform) => ClippingBox;
        /// <summary>
        /// Only the plane of a duplicate is transformed while the 2D subdivision data stay as they
        /// are; because Plane is a struct, the transformed copy has to be assigned back to Plane3d
        /// or the change would be lost.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var duplicate = (GH_PSub)Duplicate();
            var plane = duplicate.Plane3d;
            plane.Transform(xform);
            duplicate.Plane3d = plane;
            return duplicate;
        }
        #endregion
    }
}
