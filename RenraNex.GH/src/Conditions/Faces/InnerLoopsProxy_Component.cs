/*
 * Builds an InnerLoopsProxy face condition from two half-edge-list conditions and a match type.
 * The checker condition is required, the selector is optional, and the match type has a default.
 * When no selector value is obtained, a TrueCondition over half-edge lists takes its place, so the
 * proxy never receives a null selector. The proxy takes the selector first and the checker second,
 * which is the reverse of the input order.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.Core.Conditions.Primitives;
using HalfEdgeList = STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>;

namespace RenraNex.GH.Conditions.Faces
{
    public class InnerLoopsProxy_Component : STUDIOLicensedComponent
    {
        public InnerLoopsProxy_Component() : base("(Face) Inner Loops Proxy", "ILoops",
            "Condition that uses a face's inner edge loops (Halfedge List) as proxies.",
            "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.octonary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(),
                "Checker Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<HalfEdgeList>(),
                "Selector Condition", "S", "Halfedge List Condition", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, (int)MatchType.All);

            // Marks the selector input (index 1) as optional, so Grasshopper solves the component
            // without it instead of flagging missing input.
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var checkerCondition = new GH_Condition<HalfEdgeList>();
            var selectorCondition = new GH_Condition<HalfEdgeList>();
            var matchType = (int)MatchType.All;

            if (!DA.GetData(0, ref checkerCondition)) return;

            DA.GetData(1, ref selectorCondition);
            DA.GetData(2, ref matchType);
            // The fallback covers both a null holder and a null Value. If GetData fails, the
            // default-constructed holder from above remains, and its Value then decides whether
            // the fallback is used.
            var tempSelectorCondition = selectorCondition?.Value ?? new TrueCondition<HalfEdgeList>();
            var tempMatchType = (MatchType)matchType;
            var condition = new InnerLoopsProxy(tempSelectorCondition,
                checkerCondition.Value, tempMatchType);
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("5DAA07D7-B2F2-4CA6-B20E-EEAE6A9166C5");
    }
}
