/*
 * Breaks a planar subdivision into lists of vertices, half edges and faces, each paired with a
 * list of their IDs, plus the plane the subdivision lies on. The geometry lists come from the
 * `GH_PSub` wrapper, already in 3D. The ID lists are read from the core subdivision in `Value`.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Geometry.PSubs
{
  public class DeconstructPSub_Component : STUDIOLicensedComponent
  {
    public DeconstructPSub_Component() : base("Deconstruct PSub", "DePSub", "Deconstruct a PSub (planar subdivision)", "STUDIO", "PSub")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddParameter(new PSub_Param(), "PSub", "PS", "PSub to deconstruct", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Vertices", GH_ParamAccess.list);
      // IDs are output as text, which is the form the Deconstruct Face and Deconstruct Half Edge
      // components parse back into Guids.
      pManager.AddTextParameter("Vertex IDs", "VI", "Vertex IDs", GH_ParamAccess.list);
      pManager.AddLineParameter("HalfEdges", "E", "HalfEdges", GH_ParamAccess.list);
      pManager.AddTextParameter("HalfEdge IDs", "EI", "HalfEdge IDs", GH_ParamAccess.list);
      pManager.AddBrepParameter("Faces", "F", "Faces", GH_ParamAccess.list);
      pManager.AddTextParameter("Face IDs", "FI", "Face IDs", GH_ParamAccess.list);
      // Registered with list access although it only ever receives a single plane.
      pManager.AddPlaneParameter("Plane", "P", "Plane this PSub is on", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_PSub psub = null;
      if (!DA.GetData(0, ref psub)) return;

      // The single plane is wrapped in a one-item list because the output was registered with list
      // access.
      var planeList = new List<Plane>();
      planeList.Add(psub.Plane3d);

      // Geometry and IDs come from different objects, the wrapper and the core `Value`. Pairing
      // them item by item relies on both enumerating elements in the same order.
      DA.SetDataList(0, psub.Vertices);
      DA.SetDataList(1, psub.Value.Vertices.Select(v => v.Id));
      DA.SetDataList(2, psub.HalfEdges);
      DA.SetDataList(3, psub.Value.HalfEdges.Select(v => v.Id));
      DA.SetDataList(4, psub.Faces);
      DA.SetDataList(5, psub.Value.Faces.Select(v => v.Id));
      DA.SetDataList(6, planeList);
    }

    protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("0572599F-7963-4C24-97CF-FF8CDAB488A3");
  }
}
