/*
 * Extracts the boundary curves of one face of a planar subdivision, chosen by its ID given as
 * text. The text is parsed as a Guid and looked up in the core subdivision, and failure at either
 * step reports an error and outputs nothing. The outer ring and each inner ring are turned into 3D
 * polyline curves using the plane stored with the subdivision.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Linq;

namespace RenraNex.GH.Geometry.PSubs
{
  public class DeconstructFace_Component : STUDIOLicensedComponent
  {
    public DeconstructFace_Component() : base("Deconstruct Face", "DeFace", "Deconstruct a planar subdivision face", "STUDIO", "PSub")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub containing item", GH_ParamAccess.item);
      // The ID is taken as text because Deconstruct PSub outputs its face IDs as text, so those
      // values can be wired straight in here.
      pManager.AddTextParameter("ID", "ID", "ID of face to deconstruct", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Outer Boundary", "O", "Outer boundary of face", GH_ParamAccess.item);
      pManager.AddCurveParameter("Inner Boundaries", "I", "Inner boundaries of face", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_PSub planarSubdivision_GH = null;
      string idString = string.Empty;

      if (!DA.GetData(0, ref planarSubdivision_GH)) return;
      if (!DA.GetData(1, ref idString)) return;
      // A value that is not a valid Guid format stops the solve before any lookup.
      if (!Guid.TryParse(idString, out var id))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{idString}'");
        return;
      }

      var planarSubdivision_STUDIO = planarSubdivision_GH.Value;

      // A well-formed Guid that belongs to no face of this subdivision, such as a half edge ID,
      // ends here with an error.
      if (!planarSubdivision_STUDIO.TryGetFace(id, out var face_STUDIO))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to find face with Guid '{idString}'");
        return;
      }

      // The ring's cycle from `GetCycleWithoutTails` holds 2D points, and `ToRhinoPolyline` places
      // them on `Plane3d` to produce the 3D curve. A face without an outer ring outputs null.
      if (face_STUDIO.OuterRing is not null) DA.SetData(0, face_STUDIO.OuterRing.GetCycleWithoutTails().ToRhinoPolyline(planarSubdivision_GH.Plane3d).ToPolylineCurve());
      else DA.SetData(0, null);

      // Each inner ring yields one curve, in the order `InnerRings` enumerates them; a null
      // collection gives a null output instead.
      if (face_STUDIO.InnerRings != null) DA.SetDataList(1, face_STUDIO.InnerRings.Select(r => r.GetCycleWithoutTails().ToRhinoPolyline(planarSubdivision_GH.Plane3d).ToPolylineCurve()));
      else DA.SetData(1, null);
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("2AA8BE62-693D-4501-BE92-0D0441999584");
  }
}
