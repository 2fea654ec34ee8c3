/*
 * Grasshopper component that splits a PSub face by offsetting one of its half edges. It reads the
 * PSub, a half-edge ID as text and a distance, parses the ID as a Guid and runs the OffsetEdge
 * operation on them. The operation's result is wrapped in a new PSub and output on the input's
 * plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;

namespace RenraNex.GH.Geometry.PSubs
{
    public class OffsetHalfEdge_Component : STUDIOLicensedComponent
    {
        public OffsetHalfEdge_Component() : base(
            name: "Offset HalfEdge",
            nickname: "OffsetHE",
            description: "Split a face by offsetting a half edge",
            category: "STUDIO",
            subcategory: "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddTextParameter("ID", "ID", "ID of half edge to offset", GH_ParamAccess.item);
            // The default of 10.0 is what the Distance input supplies when nothing is connected,
            // and the local in SolveInstance starts with the same value.
            pManager.AddNumberParameter("Distance", "D", "Distance to offset", GH_ParamAccess.item, 10.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = null;
            string id = string.Empty;
            double distance = 10.0;

            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            if (!DA.GetData(1, ref id)) { return; }
            // All three inputs are required, and GetData failing on any of them ends the solve
            // without a message of its own.
            if (!DA.GetData(2, ref distance)) { return; }

            // Text that is not a Guid stops the solve here with an error and leaves the output
            // empty.
            if (!Guid.TryParse(id, out var guidId))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to parse Guid '{id}'");
                return;
            }

            PSubOperation offset = new OffsetEdge(planarSubdivision_GH.Value, guidId, distance);
            var geometry = new STUDIO.Core.Geometry.Subdivision.PSub(offset.Execute());
            DA.SetData(0, new GH_PSub(geometry, planarSubdivision_GH.Plane3d));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D0374642-CEBD-415C-BE0B-F0DC84C0E49F");
    }
}
