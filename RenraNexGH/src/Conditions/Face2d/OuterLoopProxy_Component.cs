/*
 * Grasshopper component that turns a halfedge-list condition into a face condition by wrapping it
 * in OuterLoopProxy, which by its description tests the face's outer edge loop. It has one
 * required input and one output. Without input data the solve returns and the output stays empty.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using HalfEdgeList = STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d>;

namespace RenraNexGH.Conditions.Face2d
{
    public class OuterLoopProxy_Component : STUDIOLicensedComponent
    {
        public OuterLoopProxy_Component() : base("(Face) Outer Loop Proxy"
                                        , "OLoop"
                                        , "Condition that uses a face's outer edge loop (Halfedge List) as a proxy."
                                        , "RenraNex"
                                        , "Conditions")
        {
        }

        #region Exposure

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        #endregion
        #region Inputs / Outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The param is typed to HalfEdgeList, so this input takes conditions on halfedge
            // lists; the alias at the top of the file fixes that list to 2D points and lines.
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(), "Halfedge List Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<HalfEdgeList>();

            if (!DA.GetData(0, ref condition)) return;

            // The proxy receives the unwrapped condition value, not the Grasshopper wrapper.
            var proxy = new STUDIO.Core.Conditions.Face2d.OuterLoopProxy(condition.Value);

            DA.SetData(0, new GH_Condition(proxy));
        }

        #endregion
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{63A6AC71-FDE1-4BAB-B251-25382BFCB5BD}");
    }
}
