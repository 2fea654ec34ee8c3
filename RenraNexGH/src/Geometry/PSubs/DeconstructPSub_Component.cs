/*
 * Unpacks a whole PSub into lists: vertex points, half edge lines and face Breps, each with a
 * matching list of Guid ids, plus the PSub's plane. The geometry comes from the GH_PSub wrapper's
 * properties, while the ids come from the collections of its wrapped Value. Matching geometry to
 * ids by index therefore relies on both sources keeping the same order. The ids produced here are
 * the kind Deconstruct Face and Deconstruct Half Edge parse back with Guid.TryParse.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.PSubs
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
            pManager.AddTextParameter("Vertex IDs", "VI", "Vertex IDs", GH_ParamAccess.list);
            pManager.AddLineParameter("HalfEdges", "E", "HalfEdges", GH_ParamAccess.list);
            pManager.AddTextParameter("HalfEdge IDs", "EI", "HalfEdge IDs", GH_ParamAccess.list);
            pManager.AddBrepParameter("Faces", "F", "Faces", GH_ParamAccess.list);
            pManager.AddTextParameter("Face IDs", "FI", "Face IDs", GH_ParamAccess.list);
            // Registered as a list, but SolveInstance always fills it with exactly one plane.
            pManager.AddPlaneParameter("Plane", "P", "Plane this PSub is on", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = null;

            if (!DA.GetData(0, ref planarSubdivision_GH))
                return;

            List<Plane> planes = new List<Plane>();

            // The PSub's single 3D plane goes into a one-element list to match the list output.
            planes.Add(planarSubdivision_GH.Plane3d);

            DA.SetDataList(0, planarSubdivision_GH.Vertices);
            // The Guid ids go to a text parameter, so downstream components receive them as text.
            DA.SetDataList(1, planarSubdivision_GH.Value.Vertices.Select(v => v.Id));

            DA.SetDataList(2, planarSubdivision_GH.HalfEdges);
            DA.SetDataList(3, planarSubdivision_GH.Value.HalfEdges.Select(v => v.Id));

            DA.SetDataList(4, planarSubdivision_GH.Faces);
            DA.SetDataList(5, planarSubdivision_GH.Value.Faces.Select(v => v.Id));

            // Sets the last of the seven outputs, in the same order they were registered.
            DA.SetDataList(6, planes);
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0572599F-7963-4C24-97CF-FF8CDAB488A3");
    }
}
