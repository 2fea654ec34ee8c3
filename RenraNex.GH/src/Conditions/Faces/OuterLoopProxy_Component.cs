/*
 * Lifts a half-edge-list condition to a face condition through OuterLoopProxy. One required item
 * input is read per iteration. If it is missing, the method returns without output. Otherwise its
 * Value is handed to the proxy, and the proxy is wrapped for the single output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using HalfEdgeList = STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>;

namespace RenraNex.GH.Conditions.Faces
{
    public class OuterLoopProxy_Component : STUDIOLicensedComponent
    {
        public OuterLoopProxy_Component() : base("(Face) Outer Loop Proxy", "OLoop",
            "Condition that uses a face's outer edge loop (Halfedge List) as a proxy.", 
            "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(),
                "Halfedge List Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Placeholder holder that GetData replaces. Its own Value is never read, because a
            // failed read returns first.
            var condition = new GH_Condition<HalfEdgeList>();

            if (!DA.GetData(0, ref condition)) return;
            var proxy = new OuterLoopProxy(condition.Value);

            DA.SetData(0, new GH_Condition(proxy));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("63A6AC71-FDE1-4BAB-B251-25382BFCB5BD");
    }
}
