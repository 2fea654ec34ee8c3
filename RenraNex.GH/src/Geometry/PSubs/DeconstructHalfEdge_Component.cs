/*
 * Reports the neighborhood of one half edge of a planar subdivision, chosen by its ID given as
 * text. After the text is parsed and the half edge is found in the core subdivision, every related
 * element is resolved to its Id. That Id is then used to fetch 3D geometry from the `GH_PSub`
 * wrapper. The outputs are the origin and destination points, the twin, next and previous half
 * edges as lines, and the incident face as a Brep.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Geometry.PSubs
{
  public class DeconstructHalfEdge_Component : STUDIOLicensedComponent
  {
    public DeconstructHalfEdge_Component() : base("Deconstruct Half Edge", "DeHalfEdge", "Deconstruct a half edge", "STUDIO", "PSub")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub containing item", GH_ParamAccess.item);
      pManager.AddTextParameter("ID", "ID", "ID of half edge to deconstruct", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Origin", "O", "Origin of HalfEdge", GH_ParamAccess.item);
      pManager.AddPointParameter("Destination", "D", "Destination of HalfEdge", GH_ParamAccess.item);
      // Twin, Next, Prev and IncidentFace are output as geometry rather than IDs, so they cannot
      // be fed back into this component to walk further.
      pManager.AddLineParameter("Twin", "T", "Twin HalfEdge", GH_ParamAccess.item);
      pManager.AddLineParameter("Next", "N", "Next HalfEdge", GH_ParamAccess.item);
      pManager.AddLineParameter("Prev", "P", "Previous HalfEdge", GH_ParamAccess.item);
      pManager.AddBrepParameter("IncidentFace", "F", "Face adjacent to HalfEdge", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_PSub planarSubdivision_GH = null;
      string idString = string.Empty;

      if (!DA.GetData(0, ref planarSubdivision_GH)) return;
      if (!DA.GetData(1, ref idString)) return;
      // Parsing failures and unknown IDs both report an error and leave every output empty.
      if (!Guid.TryParse(idString, out var id))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{idString}'");
        return;
      }

      var planarSubdivision_STUDIO = planarSubdivision_GH.Value;

      if (!planarSubdivision_STUDIO.TryGetHalfEdge(id, out var halfEdge_STUDIO))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to find halfEdge with Guid '{idString}'");
        return;
      }

      // The wrapper's `GetVertex`, `GetHalfEdge` and `GetFace` map an Id to geometry already
      // placed on `Plane3d`. The output indices 0 to 5 follow the order in which the parameters
      // were registered.
      DA.SetData(0, planarSubdivision_GH.GetVertex(halfEdge_STUDIO.Origin.Id));
      DA.SetData(1, planarSubdivision_GH.GetVertex(halfEdge_STUDIO.Destination.Id));
      // Each related element is dereferenced to its `Id`, so the half edge is expected to have its
      // twin, next, previous and incident face all set.
      DA.SetData(2, planarSubdivision_GH.GetHalfEdge(halfEdge_STUDIO.Twin.Id));
      DA.SetData(3, planarSubdivision_GH.GetHalfEdge(halfEdge_STUDIO.Next.Id));
      DA.SetData(4, planarSubdivision_GH.GetHalfEdge(halfEdge_STUDIO.Prev.Id));
      DA.SetData(5, planarSubdivision_GH.GetFace(halfEdge_STUDIO.IncidentFace.Id));
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("92A7D934-931E-4241-B085-13A4D6328D8D");
  }
}
