/*
 * Wraps a planar subdivision, held as 2D data, together with a Rhino plane (Plane3d) that places
 * it in 3D, so Grasshopper can pass it around and preview it. Every 3D output goes through
 * Plane3d: vertices, edges, faces, lookups by id, the clipping box and both preview passes. A
 * value comes from a constructor (a ready subdivision, or lines projected into the plane) or from
 * CastFrom, which accepts closed planar polyline curves, surfaces and breps. Shaded face meshes
 * are built once, on the first mesh preview, and reused after that, while wires are redrawn from
 * the data on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using STUDIO.Core.Extensions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Extensions.InterfaceExtensions;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Visualization;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.RhinoCommon.RhinoGeometryExtensions;
using Line = Rhino.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using Point2d = STUDIO.Core.Geometry.Point2d;
using Polygon = STUDIO.Core.Geometry.Polygon;

namespace RenraNexGH.Params
{
  public class GH_PlanarSubdivision : GH_Goo<PSub>, IGH_PreviewData
  {
    /// <summary>
    /// Cache of one shaded mesh and colour per non-void face, filled on the first
    /// DrawViewportMeshes call and reused on every later call.
    /// </summary>
    private List<Tuple<Mesh, Color>> Meshes;

    /// <summary>
    /// Frame whose X/Y axes carry the 2D coordinates of Value; it must be set before any 3D
    /// accessor or preview is used.
    /// </summary>
    public Plane Plane3d { get; set; }

    public IEnumerable<Point3d> Vertices => Value.Vertices.Select(v => v.Location.ToRhinoPoint3d(Plane3d));

    /// <summary>
    /// One line per half-edge from its own ToLine2d, unlike Edges, which goes through GetEdges.
    /// </summary>
    public IEnumerable<Line> HalfEdges => Value.HalfEdges.Select(e => e.ToLine2d().ToRhinoLine(Plane3d));
    public IEnumerable<Line> Edges => Value.GetEdges().Select(e => e.ToRhinoLine(Plane3d));
    
    /// <summary>
    /// Faces flagged IsVoid are skipped, the same filter that the mesh preview uses.
    /// </summary>
    public IEnumerable<Brep> Faces => Value.Faces.Where(f => !f.IsVoid).Select(f => f.ToBrep(Plane3d));

    /// <summary>
    /// Only a null check, so a subdivision with no faces still counts as valid.
    /// </summary>
    public override bool IsValid => this.Value != null;

    public override string TypeName => "PSub";

    public override string TypeDescription => "Planar Subdivision";

    /// <summary>
    /// Built from the vertex locations only, after they are mapped into 3D through Plane3d.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get
      {
        var pts = Value.Vertices.Select(v => v.Location.ToRhinoPoint3d(Plane3d));

        return new BoundingBox(pts);
      }
    }
    
    /// <summary>
    /// Guid.Empty throws, while an unknown id returns Line.Unset. The result is the half-edge's
    /// OriginalEdge, not the ToLine2d that HalfEdges uses.
    /// </summary>
    public Line GetHalfEdge(Guid id)
    {
      if (id == Guid.Empty)
        throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

      if (!Value.TryGetHalfEdge(id, out var edge))
        return Line.Unset;

      return edge.OriginalEdge.ToRhinoLine(Plane3d);
    }

    /// <summary>
    /// Same contract as GetHalfEdge: Guid.Empty throws, and an unknown id gives Point3d.Unset.
    /// </summary>
    public Point3d GetVertex(Guid id)
    {
      if (id == Guid.Empty)
        throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

      if (!Value.TryGetVertex(id, out var vertex))
        return Point3d.Unset;

      return vertex.Location.ToRhinoPoint3d(Plane3d);
    }
    
    /// <summary>
    /// Returns null for an unknown id. Unlike Faces, void faces are not filtered out here.
    /// </summary>
    public Brep GetFace(Guid id)
    {
      if (id == Guid.Empty)
        throw new ArgumentException("ID cannot be equal to Guid.Empty", nameof(id));

      if (!Value.TryGetFace(id, out var face))
        return null;

      return face.ToBrep(Plane3d);
    }

    public GH_PlanarSubdivision() {}
    
    public GH_PlanarSubdivision(PSub planarSubdivision, Plane plane3d)
    {
      this.Value = planarSubdivision;
      this.Plane3d = plane3d;
    }

    /// <summary>
    /// Plane3d is set first because the lines are projected into its 2D coordinates before
    /// PSub.FromLines builds the subdivision.
    /// </summary>
    public GH_PlanarSubdivision(Plane plane3d, IEnumerable<Line> lines)
    {
      this.Plane3d = plane3d;
      var line2D = lines.Select(l => l.ToLine2d(plane3d));
      var sub = PSub.FromLines(line2D);

      Value = sub;
    }
    
    /// <summary>
    /// A GH_Guid target receives the subdivision's own Id; every other target type falls back to
    /// the base cast.
    /// </summary>
    public override bool CastTo<Q>(ref Q target)
    {
      if (typeof(Q) == typeof(GH_Guid))
      {
        var id = this.Value.Id;
        target = (Q)(object)new GH_Guid(id);
        return true;
      }

      return base.CastTo(ref target);
    }

    /// <summary>
    /// The args material is ignored. Each face gets the next colour from a single ColorGenerator,
    /// so adjacent faces in iteration order get distinct colours.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if(Value == null)
        return;
      
      if (this.Meshes == null)
      {
        this.Meshes = new List<Tuple<Mesh, Color>>();
        var gen = new ColorGenerator();

        foreach (var face in Value.Faces.Where(f => !f.IsVoid))
        {
          var brep = face.ToBrep(Plane3d);
          
          // Faces that give no brep are skipped, so they have no mesh and no colour.
          if (brep == null)
            continue;

          var meshParams = new MeshingParameters();
          // Default meshing parameters are used, and only the first mesh in the result array is
          // kept.
          var mesh = Mesh.CreateFromBrep(brep, meshParams)[0];
          mesh.RebuildNormals();
          mesh.Compact();

          var shadedMesh = new Tuple<Mesh, Color>(mesh, gen.Next());
          
          this.Meshes.Add(shadedMesh);
        }
      }

      foreach (var mesh in Meshes)
      {
        var mat = new DisplayMaterial() { Diffuse = mesh.Item2 };
        args.Pipeline.DrawMeshShaded(mesh.Item1, mat);
      }
    }

    /// <summary>
    /// Vertices are drawn as 2-pixel black round points and edges as black lines, whatever colour
    /// args carries. Edges come from GetEdges, so each edge is drawn once.
    /// </summary>
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if(Value == null)
        return;
      
      if (Value.Vertices != null)
      {
        foreach (var vert in Value.Vertices)
        {
          var point = vert.Location.ToRhinoPoint3d(Plane3d);

          args.Pipeline.DrawPoint(point, PointStyle.RoundControlPoint, 2, Color.Black);
        }
      }

      if (Value.HalfEdges != null)
      {
        var edges = Value.GetEdges();
        foreach (var segment in edges)
        {
          var rhinoSegment = segment.ToRhinoLine(Plane3d);
          args.Pipeline.DrawLine(rhinoSegment, Color.Black);
        }
      }
    }

    /// <summary>
    /// A curve converts only when it is planar, closed, representable as a polyline and has a
    /// fittable plane. It becomes a single polygon with no holes. A curve that fails these tests
    /// falls through to return false.
    /// </summary>
    public override bool CastFrom(object source)
    {
      if (source == null)
        return false;

      if (source is GH_Curve crv)
      {
        var curve = crv.Value;
      
        if (curve.IsPlanar() &&
            curve.IsClosed &&
            curve.TryGetPolyline(out var pl) &&
            curve.TryGetPlane(out var pln))
        {
          // Points are expressed relative to the curve's plane, and their Z is then dropped, which
          // for a planar curve leaves the in-plane coordinates.
          var pts = pl.Select(pt =>
            pln.ToSFPlane().GetRelativeCoordinatesOf(pt.ToTriple()));
          var pts2d = pts.Select(pt => new Point2d(pt.X, pt.Y));
          var poly = new Polygon(pts2d);
          Value = PSub.FromPolygons(poly, new List<Polygon>());
          
          // The curve's plane becomes Plane3d, so the 2D points map back onto the plane they were
          // measured in.
          Plane3d = pln;
        
          return true;
        }
      }

      if (source is GH_Surface sf)
      {
        // Any exception raised during conversion is reported as a failed cast instead of
        // propagating.
        try
        {
          var brep = sf.Value;
          
          return TryCastFromBrep(brep);
        }
        catch
        {
          return false;
        }
      }
      
      if (source is GH_Brep bh)
      {
        try
        {
          var brep = bh.Value;
          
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
    /// Value and Plane3d are both set only on success; if TryToPsub fails, the wrapper is left
    /// unchanged.
    /// </summary>
    private bool TryCastFromBrep(Brep brep)
    {
      if (brep.TryToPsub(out var psub, out var plane))
      {
        Value = psub;
        Plane3d = plane.ToRhinoPlane();
        
        return true;
      }

      return false;
    }

    /// <summary>
    /// The subdivision and plane are copied, but the mesh cache is not, so the copy builds its own
    /// meshes on its first draw.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      var pSubCopy = Value.Duplicate();
      var planeCopy = Plane3d.Clone();
      
      return new GH_PlanarSubdivision(pSubCopy, planeCopy);
    }

    public override string ToString()
    {
      return this.Value.ToString();
    }
  }
}
