/*
 * Adds new edges to a PSub from a list of Rhino lines. The PSub's plane converts each line into 2D
 * STUDIO coordinates, and the STUDIO AddEdges operation runs on the PSub's value with those lines.
 * The resulting PSub is wrapped again together with the plane converted back to Rhino, so the
 * output keeps the input's frame. If either input cannot be read, the solve stops and sets no
 * output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Geometry.PSubs
{
    public class AddEdges_Component : STUDIOLicensedComponent
    {
        public AddEdges_Component() : base("Add Edges", "AddEdges", "Add edges to a PSub from lines", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            // List access delivers every line in a single solve, so one AddEdges run receives all
            // of them together.
            pManager.AddLineParameter("New Lines", "L", "New lines to add to the PSub as edges", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        /// <summary>
        /// The plane is converted to a STUDIO plane once and used twice: first to express each line
        /// in 2D, then to restore a Rhino plane for the output wrapper.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The empty wrapper and list only receive data; they are never used if the reads below
            // fail.
            GH_PSub gPSub = new GH_PSub();
            List<Line> gLines = new List<Line>();

            if (!DA.GetData(0, ref gPSub)) { return; }
            // The component needs both a PSub and a readable line list; a failed read returns
            // early, leaving the output empty for this iteration.
            if (!DA.GetDataList(1, gLines)) { return; }

            // Convert RhinoCommon plane to STUDIO plane
            STUDIO.Core.Geometry.Plane studioPlane = gPSub.Plane3d.ToStudioPlane();

            // Convert Rhino lines to STUDIO lines in 2d
            IEnumerable<STUDIO.Core.Geometry.Line2d> studioLines = gLines.Select(l => l.ToStudioLine().To2d(studioPlane));

            // Create and execute the AddEdges operation
            STUDIO.Core.Geometry.Subdivision.PSub psub = new STUDIO.Core.Geometry.Subdivision.Operations.AddEdges(gPSub.Value, studioLines).Execute();

            // Output the PSub and the 3D plane
            DA.SetData(0, new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(psub), studioPlane.ToRhinoPlane()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("a6e1a1f8-982c-4a0e-bb17-15599a137eab");
    }
}
