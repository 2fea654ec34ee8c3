/*
 * Grasshopper component that turns a halfedge condition into a face condition. It reads the
 * halfedge condition, two flags that choose outer and inner edges, and a match-type integer. From
 * these it builds a face-level HalfedgeProxy and outputs it wrapped in GH_Condition. Only the
 * condition input can stop the solve; the other three fall back to their registered defaults of
 * true, true and All.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using IHalfEdge = STUDIO.Core.Geometry.DoublyConnectedEdgeList.IHalfEdge<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d>;

namespace RenraNexGH.Conditions.Face2d
{
    public class HalfedgeProxy_Component : STUDIOLicensedComponent
    {
        public HalfedgeProxy_Component() : base("(Face) Halfedge Proxy"
                                        , "Edge"
                                        , "Condition that uses a face's edges as a proxy with a half edge condition"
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
            pManager.AddParameter(new Condition_Param<IHalfEdge>(), "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Include Outer Edges", "O", "Include outer edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Include Inner Edges", "I", "Include inner edges", GH_ParamAccess.item, true);
            // SolveInstance casts this integer straight to MatchType, so the numbers in this
            // description must agree with that enum's values.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, (int)MatchType.All);

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var condition = new GH_Condition<IHalfEdge>();
            var includeOuter = true;
            var includeInner = true;
            var matchType = (int)MatchType.All;

            // Only this input is required. The GetData results for the flags and the match type
            // are ignored, so if those calls fail, the locals keep the defaults set above.
            if (!DA.GetData(0, ref condition)) return;
            DA.GetData(1, ref includeOuter);
            DA.GetData(2, ref includeInner);
            DA.GetData(3, ref matchType);

            // condition.Value unwraps the halfedge condition from its Grasshopper wrapper before
            // it is handed to the proxy.
            var proxy = new STUDIO.Core.Conditions.Face2d.HalfedgeProxy(condition.Value, (MatchType)matchType, includeOuter, includeInner);

            DA.SetData(0, new GH_Condition(proxy));
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{8E3394FA-2D41-465F-9BCC-81EAFE77FABE}");
    }
}
