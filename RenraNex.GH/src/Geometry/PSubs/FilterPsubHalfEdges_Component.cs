/*
 * Grasshopper component that tests every half edge of a PSub with a HalfEdge2d condition. It
 * outputs the passing half edges as Rhino lines on the PSub's plane, with their IDs in a parallel
 * list.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Linq;

namespace RenraNex.GH.Geometry.PSubs
{
    public class FilterPsubHalfEdges_Component : STUDIOLicensedComponent
    {
        public FilterPsubHalfEdges_Component() : base("Filter Psub Half Edges", "GetHE", "Get Edges in a PSub based on a condition", "STUDIO", "PSub") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdge2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("HalfEdges", "E", "HalfEdges", GH_ParamAccess.list);
            // Half edges are directed, so the two twins over one edge may both pass and give two
            // overlapping lines with opposite directions.
            pManager.AddParameter(new Guid_Param(), "HalfEdge IDs", "I", "HalfEdge IDs", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub? planarSubdivision_GH = new GH_PSub();
            GH_Condition<HalfEdge2d> conditionGH = new GH_Condition<HalfEdge2d>();
            if (!DA.GetData(0, ref planarSubdivision_GH)) { return; }
            if (!DA.GetData(1, ref conditionGH)) { return; }

            ICondition<HalfEdge2d> condition = conditionGH.Value;

            // The lazy query is enumerated once per output, so Check runs twice per half edge, and
            // the two lists line up by index when the condition is deterministic.
            var filteredEdges = planarSubdivision_GH.Value.HalfEdges.Where(e => condition.Check(e));

            // Each half edge becomes a 2D line and is lifted into 3D with the PSub's plane
            // converted to the STUDIO plane type. It is then converted to a Rhino Line for the
            // Line output.
            DA.SetDataList(0, filteredEdges.Select(e => e.ToLine2d().To3d(planarSubdivision_GH.Plane3d.ToStudioPlane()).ToRhinoLine()));
            DA.SetDataList(1, filteredEdges.Select(e => e.Id));

        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("68D526F2-D9C0-44B1-A52F-6ED7E13C025F");
    }
}
