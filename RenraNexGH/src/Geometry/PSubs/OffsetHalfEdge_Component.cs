/*
 * Grasshopper component that splits a PSub face by offsetting one of its half edges a given
 * distance and outputs the resulting PSub on the input's plane. SolveInstance reads the PSub, a
 * text ID and the distance, then parses the ID into a Guid. All three go to an OffsetEdge
 * operation whose Execute result becomes a new PSub.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class OffsetHalfEdge_Component : STUDIOLicensedComponent
    {
        public OffsetHalfEdge_Component() : base("Offset HalfEdge", "OffsetHE", "Split a face by offsetting a half edge", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of half edge to offset", GH_ParamAccess.item);
            // Distance defaults to 10.0 in both the parameter and the local; it is not marked
            // optional, and a failed read ends the solve.
            pManager.AddNumberParameter("Distance", "D", "Distance to offset", GH_ParamAccess.item, 10.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivision_GH = null;
            string id = string.Empty;
            double distance = 10.0;

            if (!DA.GetData(0, ref planarSubdivision_GH)) return;
            if (!DA.GetData(1, ref id)) return;
            if (!DA.GetData(2, ref distance)) return;
            // The ID is parsed only after all three inputs are read; bad text posts an error and
            // leaves the output unset.
            if (!Guid.TryParse(id, out var halfEdgeId))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id}'");
                return;
            }

            var planarSubdivision = new STUDIO.Core.Geometry.Subdivision.PSub(new OffsetEdge(planarSubdivision_GH.Value, halfEdgeId, distance).Execute());

            DA.SetData(0, new GH_PSub(planarSubdivision, planarSubdivision_GH.Plane3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;


        public override Guid ComponentGuid => new Guid("D0374642-CEBD-415C-BE0B-F0DC84C0E49F");
    }
}
