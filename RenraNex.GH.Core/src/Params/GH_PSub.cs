/*
 * Wraps a planar subdivision (PSub) that is stored in 2D coordinates, together with the Rhino
 * plane it lies on, so that Grasshopper can pass it between components, cast it and preview it.
 * Every 3D output (vertices, edges, faces, bounding box, lookups by id) is made on demand by
 * mapping the 2D geometry through Plane3d, so changing the plane moves all derived geometry
 * without touching the subdivision. Shaded preview meshes are built on first draw and cached in
 * Meshes. CastFrom accepts closed planar polyline curves, surfaces and breps, and sets both the
 * subdivision and its plane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Display;
using Rhino.Geometry;

using RenraNex.GH.Core.Params.Utilities;

using STUDIO.Core;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;

using Line2d = STUDIO.Core.Geometry.Line2d;
using Point2d = STUDIO.Core.Geometry.Point2d;
using Point3d = Rhino.Geometry.Point3d;
using SPlane3d = STUDIO.Core.Geometry.Plane;
using SPoint2d = STUDIO.Core.Geometry.Point2d;
using SPoint3d = STUDIO.Core.Geometry.Point3d;
using SPolygon = STUDIO.Core.Geometry.Polygon;


namespace RenraNex.GH.Core.Params
{
    public class GH_PSub : GH_SerializableGeometricGoo<PSub>, IGH_PreviewData
    {
        /// <summary>
        /// Cache of one shaded mesh and one colour per non-void face. It is filled on the first
        /// mesh draw and reused afterwards, so face colours stay stable between redraws.
        /// </summary>
        private List<Tuple<Mesh, Color>> Meshes;

        /// <summary>
        /// Plane used to map the 2D subdivision into world space, and the reverse for input lines.
        /// </summary>
        public Plane Plane3d { get; set; }

        public IEnumerable<Point3d> Vertices => Value.Vertices.Select(v => v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d());

        public IEnumerable<Line> HalfEdges => Value.HalfEdges.Select(e => e.ToLine2d().To3d(Plane3d.ToStudioPlane()).ToRhinoLine());
        public IEnumerable<Line> Edges => Value.GetEdges().Select(e => e.To3d(Plane3d.ToStudioPlane()).ToRhinoLine());
        /// <summary>
        /// Void faces are skipped, so this yields fewer Breps than there are faces whenever the
        /// subdivision has voids.
        /// </summary>
        public IEnumerable<Brep> Faces => Value.Faces.Where(f => !f.IsVoid).Select(f => f.ToBrep(Plane3d));

        public override bool IsValid => Value != null;

        public override string TypeName => "PSub";

        public override string TypeDescription => "Planar Subdivision";

        public BoundingBox ClippingBox
        {
            get
            {
                // Only the vertices are used, since every edge and face boundary of the
                // subdivision runs between them.
                IEnumerable<Point3d> pts = Value.Vertices.Select(v => v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d());


                return new BoundingBox(pts);
            }
        }

        /// <summary>
        /// Returns the half-edge as a world-space line, or Line.Unset when the id is not in the
        /// subdivision. Throws for Guid.Empty rather than treating it as "not found".
        /// </summary>
        public Line GetHalfEdge(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));
            }

            if (!Value.TryGetHalfEdge(id, out HalfEdge2d halfEdge))
            {
                return Line.Unset;
            }


            return halfEdge.ToLine2d().To3d(Plane3d.ToStudioPlane()).ToRhinoLine();
        }

        /// <summary>
        /// Same lookup pattern as GetHalfEdge. An unknown id yields Point3d.Unset.
        /// </summary>
        public Point3d GetVertex(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));
            }
            if (!Value.TryGetVertex(id, out Vertex2d vertex))
            {
                return Point3d.Unset;
            }

            return vertex.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d();
        }

        /// <summary>
        /// An unknown id yields null. A known face can still yield null if ToBrep fails, as
        /// DrawViewportMeshes allows for.
        /// </summary>
        public Brep GetFace(Guid id)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));
            }

            return !Value.TryGetFace(id, out Face2d face)
                ? null
                : face.ToBrep(Plane3d);
        }


        public GH_PSub() { }

        public GH_PSub(PSub planarSubdivision, Plane plane3d)
        {
            Value = planarSubdivision;
            Plane3d = plane3d;
        }

        /// <summary>
        /// Projects each 3D line into the plane's 2D coordinates, then lets PSub.FromLines build
        /// the subdivision from those segments.
        /// </summary>
        public GH_PSub(Plane plane3d, IEnumerable<Line> lines)
        {
            Plane3d = plane3d;
            IEnumerable<Line2d> lines2d = lines.Select(l => l.ToStudioLine().To2d(plane3d.ToStudioPlane()));
            Value = PSub.FromLines(lines2d);
        }

        /// <summary>
        /// A PSub can be cast to its id as a GH_Guid. Every other target type falls through to the
        /// base class.
        /// </summary>
        public override bool CastTo<Q>(ref Q target)
        {
            if (typeof(Q) == typeof(GH_Guid))
            {
                target = (Q)(object)new GH_Guid(Value.Id);
                return true;
            }

            return base.CastTo(ref target);
        }

        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
            if (Value == null)
            {
                return;
            }

            // The cache is only built when empty, so the colours and meshes made here are reused
            // until the wrapper is replaced, for example by Duplicate or Transform.
            if (Meshes == null)
            {
                Meshes = new List<Tuple<Mesh, Color>>();
                var randomColors = new ColorGenerator();

                foreach (Face2d face in Value.Faces.Where(f => !f.IsVoid))
                {
                    Brep brep = face.ToBrep(Plane3d);
                    // Faces whose Brep conversion fails get no mesh and consume no colour.
                    if (brep == null)
                    {
                        continue;
                    }

                    Color color = randomColors.Next();
                    // Only the first mesh returned for the Brep is kept, with default meshing
                    // parameters.
                    var mesh = Mesh.CreateFromBrep(brep, new MeshingParameters()).First();
                    mesh.RebuildNormals();
                    mesh.Compact();

                    var tuple = new Tuple<Mesh, Color>(mesh, color);

                    Meshes.Add(tuple);
                }
            }

            foreach (var tuple in Meshes)
            {
                // A new material is made on each draw, but the colour comes from the cache, so a
                // face keeps its colour.
                var material = new DisplayMaterial { Diffuse = tuple.Item2 };

                args.Pipeline.DrawMeshShaded(tuple.Item1, material);
            }
        }

        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (Value == null)
            {
                return;
            }

            if (Value.Vertices != null)
            {
                foreach (Vertex2d v in Value.Vertices)
                {
                    Point3d pt = v.Location.To3d(Plane3d.ToStudioPlane()).ToRhinoPoint3d();
                    args.Pipeline.DrawPoint(pt, PointStyle.RoundActivePoint, 2, Color.Black);
                }
            }

            // Lines come from GetEdges, but drawing only goes ahead when the half-edge collection
            // is present.
            if (Value.HalfEdges != null)
            {
                foreach (Line2d l2 in Value.GetEdges())
                {
                    Line l3 = l2.To3d(Plane3d.ToStudioPlane()).ToRhinoLine();
                    args.Pipeline.DrawLine(l3, Color.Black);
                }
            }
        }

        public override bool CastFrom(object source)
        {
            if (source == null)
            {
                return false;
            }

            if (source is GH_Curve sCurve)
            {
                Curve curve = sCurve.Value;

                // Only closed planar curves qualify. The curve must also convert to a polyline and
                // yield a plane, otherwise the cast falls through to false.
                if (curve.IsPlanar() && curve.IsClosed)
                {
                    if (curve.TryGetPolyline(out Polyline pLine)
                        && curve.TryGetPlane(out Plane plane))
                    {
                        // Polyline points are expressed in the curve's own plane, and that plane
                        // becomes Plane3d, so the resulting PSub lies at the curve's position.
                        var polygon = new SPolygon(pLine.Select(pt => pt.ToStudioPoint3d().To2d(plane.ToStudioPlane())));
                        // The outline becomes a single polygon with an empty hole list.
                        Value = PSub.FromPolygons(polygon, new List<SPolygon>());
                        Plane3d = plane;
                        return true;
                    }
                }
            }
            else if (source is GH_Surface gh_Surf)
            {
                // Any exception thrown while converting the Brep is turned into a failed cast.
                try
                {
                    Brep brep = gh_Surf.Value;
                    return TryCastFromBrep(brep);
                }
                catch
                {
                    return false;
                }
            }
            else if (source is GH_Brep gh_Brep)
            {
                try
                {
                    Brep brep = gh_Brep.Value;
                    return TryCastFromBrep(brep);
                }
                catch
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Extension method TryToPsub supplies both the subdivision and its STUDIO plane. Value and
        /// Plane3d are changed only when it succeeds.
        /// </summary>
        private bool TryCastFromBrep(Brep brep)
        {
            if (brep.TryToPsub(out PSub psub, out SPlane3d splane3d))
            {
                Value = psub;
                Plane3d = splane3d.ToRhinoPlane();

                return true;
            }

            return false;
        }

        public override IGH_Goo Duplicate() => new GH_PSub(Value.Duplicate(), Plane3d.Clone());

        public override IGH_GeometricGoo DuplicateGeometry() => (IGH_GeometricGoo)Duplicate();

        /// <summary>
        /// The transform argument is not applied. The box is always that of the current placement.
        /// </summary>
        public override BoundingBox GetBoundingBox(Transform xform) => ClippingBox;

        /// <summary>
        /// Only the plane of a copy is transformed. The 2D subdivision stays unchanged, and its
        /// world geometry follows the new plane.
        /// </summary>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            var transformPlSub = (GH_PSub)Duplicate();
            // Plane is a value type, so the transformed copy must be written back to Plane3d to
            // take effect.
            Plane pl = transformPlSub.Plane3d;
            pl.Transform(xform);
            transformPlSub.Plane3d = pl;
            return transformPlSub;
        }
    }
}
