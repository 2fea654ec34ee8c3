/*
 * Unpacks a planar subdivision into separate Grasshopper lists: vertex points, half-edge lines and
 * face breps, each followed by a list of IDs, plus the plane the subdivision lies on.
 * SolveInstance reads the one input and fills all seven outputs by index. Output indices 0 to 6
 * must therefore stay in step with the order in RegisterOutputParams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using GH_IO.Serialization;

namespace RenraNexGH.Geometry.PSubs
{
    public class DeconstructPlanarSubdivision_Component : STUDIOLicensedComponent
    {
        public DeconstructPlanarSubdivision_Component()
            : base("Deconstruct Planar Subdivision", "DePSub",
                "Deconstruct a planar subdivision", "STUDIO",
                "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(
                new PlanarSubdivision_Param(),
                "Planar Subdivision",
                "PS",
                "Planar Subdivision to deconstruct",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Outputs alternate between geometry and ID lists. A geometry list and the ID list after
        /// it correspond only by position.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(
                "Vertices",
                "V",
                "Vertices",
                GH_ParamAccess.list);
            pManager.AddTextParameter(
                "Vertex IDs",
                "VI",
                "Vertex IDs",
                GH_ParamAccess.list);
            pManager.AddLineParameter(
                "HalfEdges",
                "E",
                "HalfEdges",
                GH_ParamAccess.list);
            pManager.AddTextParameter(
                "HalfEdge IDs",
                "EI",
                "HalfEdge IDs",
                GH_ParamAccess.list);
            pManager.AddBrepParameter(
                "Faces",
                "F",
                "Faces",
                GH_ParamAccess.list);
            pManager.AddTextParameter(
                "Face IDs",
                "FI",
                "Face IDs",
                GH_ParamAccess.list);
            // This output is registered with list access even though SolveInstance always supplies
            // exactly one plane.
            pManager.AddPlaneParameter(
                "Plane",
                "P",
                "Plane this PSub is on",
                GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PlanarSubdivision psub = null;
            
            // When no subdivision arrives, the method returns before setting any output.
            if (!DA.GetData(0, ref psub)) return;
            
            // The plane is wrapped in a one-element list to match the list access of output 6.
            var planes = new List<Plane> { psub.Plane3d };
            
            DA.SetDataList(0, psub.Vertices);
            // Geometry comes from the wrapper's own properties, while IDs are projected from the
            // collections of psub.Value. Each lazy Select is enumerated by SetDataList.
            DA.SetDataList(1, psub.Value.Vertices.Select(v => v.Id));
            DA.SetDataList(2, psub.HalfEdges);
            DA.SetDataList(3, psub.Value.HalfEdges.Select(v => v.Id));
            DA.SetDataList(4, psub.Faces);
            DA.SetDataList(5, psub.Value.Faces.Select(v => v.Id));
            DA.SetDataList(6, planes);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0572599F-7963-4C24-97CF-FF8CDAB488A3");
    }
}
