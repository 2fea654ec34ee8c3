/*
 * Builds a planar subdivision from a network of lines or polylines and outputs it together with
 * the plane it lies on. Each input curve that converts to a polyline is split into its segments,
 * and curves that do not convert are skipped with a warning. The plane is the one supplied, or
 * else one fitted through the segment endpoints. All segments are mapped to 2D in that plane
 * before `PSub.FromLines` builds the subdivision. The same plane is stored in the output `GH_PSub`
 * so later components can map 2D results back to 3D.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Box = Rhino.Geometry.Box;
using Curve = Rhino.Geometry.Curve;
using Line = STUDIO.Core.Geometry.Line;
using Plane = Rhino.Geometry.Plane;

namespace RenraNex.GH.Geometry.PSubs
{
  public class CreatePSub_Component : STUDIOLicensedComponent
  {
    public CreatePSub_Component() : base("Create PSub", "PSub", "Create a PSub (planar subdivision)", "STUDIO", "PSub")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Lines", "L", "Network of lines or polylines to subdivide plane", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "P", "Plane to subdivide", GH_ParamAccess.item);
      // When no plane is connected, `plane` keeps its `Plane.Unset` value, and that is what
      // triggers fitting in `SolveInstance`.
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "PS", "PSub", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var curves = new List<Curve>();
      var plane = Plane.Unset;
      // With no curves, nothing is output; a missing plane does not stop the solve.
      if (!DA.GetDataList(0, curves)) return;
      DA.GetData(1, ref plane);
      var lines = new List<Line>();
      foreach (var curve in curves)
        if (!curve.TryGetPolyline(out var polyline))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Non line/polyline curves skipped.");
          continue;
        }
        else
        {
          // Every polyline is flattened into its individual segments, so the subdivision receives
          // one flat list of lines regardless of how they were grouped in the input.
          lines.AddRange(polyline.ToStudioPolyline().Segments);
        }

      // An explicitly supplied plane is used as given, while an unset one is replaced by a plane
      // fitted to the line endpoints.
      var studioPlane = (plane == Plane.Unset) ? GetFitPlane(lines) : plane.ToStudioPlane();
      // Lines are given to `FromLines` as 2D coordinates in `studioPlane`, so the subdivision
      // itself carries no 3D position; only the plane stored alongside it does.
      var psub = PSub.FromLines(lines.Select(l => l.To2d(studioPlane)));
      DA.SetData(0, new GH_PSub(psub, studioPlane.ToRhinoPlane()));
    }

    /// <summary>
    /// Fits a plane through every segment endpoint, then moves its origin to the center of a box
    /// aligned to that plane around the same points. A new plane is built from that center and the
    /// fitted normal, and is then passed through `AlignToWorld`.
    /// </summary>
    private STUDIO.Core.Geometry.Plane GetFitPlane(List<Line> lines)
    {
      var pts = lines.SelectMany(l => new[] { l.Start.ToRhinoPoint3d(), l.End.ToRhinoPoint3d() });
      Plane.FitPlaneToPoints(pts, out var fitPlane);
      var box = new Box(fitPlane, pts);
      var center = box.Center;
      return new Plane(center, fitPlane.Normal).ToStudioPlane().AlignToWorld();
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    /// <summary>
    /// Grasshopper identifies the component in saved definitions by this Guid, so changing it
    /// disconnects existing files.
    /// </summary>
    public override Guid ComponentGuid => new Guid("D9E6E060-C13E-45E0-ABE6-F22E3D9B2D6D");
  }
}
