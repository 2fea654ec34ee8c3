/*
 * Takes a PSub and a list of Rhino lines, flattens each line into the PSub's own plane, and runs
 * the AddEdges subdivision operation on the resulting 2d lines. The plane is read once from the
 * input and used twice: first to project the lines, then to tag the output. This keeps the new
 * PSub in the same frame as the one that came in.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.GH.Components;

namespace RenraNex.GH.Geometry.PSubs
{
    public class AddEdges_Component : STUDIOLicensedComponent
    {

        public AddEdges_Component() : base("Add Edges", "AddEdges", "Add edges to a PSub from lines", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddLineParameter("New Lines", "L", "New lines to add to the PSub as edges", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub inputPSub = new GH_PSub();
            List<global::Rhino.Geometry.Line> lines = new List<global::Rhino.Geometry.Line>();

            // Both inputs must be readable; if either read fails, the solve ends without setting
            // the output.
            if (!DA.GetData(0, ref inputPSub)) return;
            if (!DA.GetDataList(1, lines)) return;

            // Lines are expressed in this plane's coordinates so they match the 2d geometry the
            // PSub holds.
            Plane plane = inputPSub.Plane3d.ToStudioPlane();
            // The Select is deferred, so the conversion runs only when AddEdges enumerates the
            // sequence.
            var studioLines2d = lines.Select(l => l.ToStudioLine().To2d(plane));

            var result = new AddEdges(inputPSub.Value, studioLines2d).Execute();
            // The same plane is converted back and attached, so the output sits where the input
            // PSub was.
            DA.SetData(0, new GH_PSub(new STUDIO.Core.Geometry.Subdivision.PSub(result), plane.ToRhinoPlane()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("a6e1a1f8-982c-4a0e-bb17-15599a137eab");
    }
}
