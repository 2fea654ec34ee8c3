/*
 * Grasshopper component that builds a face condition from two halfedge-list conditions for a
 * face's inner loops: a required checker and an optional selector, plus a match-type integer. If
 * no selector is connected, a TrueCondition is used in its place. The checker, selector and match
 * type then go to InnerLoopsProxy, and the result is output wrapped in GH_Condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using HalfEdgeList = STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d>;

namespace RenraNexGH.Conditions.Face2d
{
    public class InnerLoopsProxy_Component : STUDIOLicensedComponent
    {
        public InnerLoopsProxy_Component() : base("(Face) Inner Loops Proxy"
                                        , "ILoops"
                                        , "Condition that uses a face's inner edge loops (Halfedge List) as proxies."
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
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(), "Checker Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(), "Selector Condition", "S", "Halfedge List Condition", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, (int)MatchType.All);

            // Making the selector optional lets the solve run with only a checker connected;
            // SolveInstance then supplies a selector itself.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var checker = new GH_Condition<HalfEdgeList>();
            var selector = new GH_Condition<HalfEdgeList>();
            var matchType = (int)MatchType.All;

            if (!DA.GetData(0, ref checker)) return;
            // The return value is ignored because the selector is optional; a missing selector is
            // handled just below.
            DA.GetData(1, ref selector);
            DA.GetData(2, ref matchType);

            // Check for null condition, which indicates no condition
            var selectorValue = selector?.Value ?? new TrueCondition<HalfEdgeList>();


            // Argument order matters here: InnerLoopsProxy takes the selector before the checker,
            // which is the reverse of the input order.
            var proxy = new STUDIO.Core.Conditions.Face2d.InnerLoopsProxy(selectorValue, checker.Value, (MatchType)matchType);

            DA.SetData(0, new GH_Condition(proxy));
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{5DAA07D7-B2F2-4CA6-B20E-EEAE6A9166C5}");
    }
}
