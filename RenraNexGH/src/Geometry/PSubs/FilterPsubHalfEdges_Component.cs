/*
 * Grasshopper component that selects the half edges of a PSub that pass a user-supplied condition
 * and outputs them as Rhino lines and as their Guids. Matching edges go through a chain of
 * conversions: from the 2D half edge to a 2D line, then to a 3D line on the PSub plane, then to a
 * Rhino Line.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Geometry.PSubs
{
    public class FilterPsubHalfEdges_Component : STUDIOLicensedComponent
    {
        public FilterPsubHalfEdges_Component() : base("Filter Psub Half Edges", "GetHE", "Get Edges in a PSub based on a condition", "STUDIO", "PSub")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "PSub", "P", "PSub", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("HalfEdges", "E", "HalfEdges", GH_ParamAccess.list);
            pManager.AddParameter(new Guid_Param(), "HalfEdge IDs", "I", "HalfEdge IDs", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PSub planarSubdivision_GH = new();
            GH_Condition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d> conditionGoo = new();

            if (!DA.GetData(0, ref planarSubdivision_GH)) return;
            if (!DA.GetData(1, ref conditionGoo)) return;

            var condition = conditionGoo.Value;
            // The filtered sequence is deferred and enumerated once per output, so Check is called
            // again for the ID list; lines and IDs stay paired by index while Check gives the same
            // answer each time.
            var halfEdges = planarSubdivision_GH.Value.HalfEdges.Where(e => condition.Check(e));

            // Plane3d is converted with ToStudioPlane for To3d, and the lifted line is converted
            // with ToRhinoLine to match the Line output parameter.
            DA.SetDataList(0, halfEdges.Select(e => e.ToLine2d().To3d(planarSubdivision_GH.Plane3d.ToStudioPlane()).ToRhinoLine()));
            DA.SetDataList(1, halfEdges.Select(e => e.Id));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("68D526F2-D9C0-44B1-A52F-6ED7E13C025F");
    }
}
