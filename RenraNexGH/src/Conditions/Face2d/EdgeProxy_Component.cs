/*
 * Exposes a face condition that judges a face by testing its edges with a half-edge condition.
 * SolveInstance needs the half-edge condition, then reads the outer and inner edge flags and a
 * match type. It packs them into an EdgeProxy and outputs that as an untyped condition.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Face2d;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Conditions.Face2d
{
    public class EdgeProxy_Component : STUDIOLicensedComponent
    {
        public EdgeProxy_Component() : base("(Face) Edge Proxy", "Edge", "Condition that uses a face's edges as a proxy with a half edge condition", "RenraNex", "Conditions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.octonary;
        /// <summary>
        /// Input order matters: SolveInstance reads by index, so 0 is the half-edge condition, 1
        /// the outer flag, 2 the inner flag and 3 the match type.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<IHalfEdge<Point2d, Line2d>>(), "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Include Outer Edges", "O", "Include outer edges", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Include Inner Edges", "I", "Include inner edges", GH_ParamAccess.item, true);
            // The match type is plain integer input and is cast straight to MatchType later, so
            // the 0/1/2 meanings in this description rely on the enum's numeric values.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, (int)MatchType.All);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<IHalfEdge<Point2d, Line2d>> condition = new GH_Condition<IHalfEdge<Point2d, Line2d>>();
            // These starting values match the registered defaults, so a solve with unconnected
            // flags or match type behaves like the defaults.
            bool includeOuterEdges = true;
            bool includeInnerEdges = true;
            int matchType = (int)MatchType.All;
            // The half-edge condition is the only input that stops the solve; without it no output
            // is set.
            if (!DA.GetData(0, ref condition)) return;
            DA.GetData(1, ref includeOuterEdges);
            DA.GetData(2, ref includeInnerEdges);
            DA.GetData(3, ref matchType);

            // An integer outside 0–2 is not rejected here; the cast keeps it as an unnamed
            // MatchType value.
            EdgeProxy edgeProxy = new EdgeProxy(condition.Value, (MatchType)matchType, includeOuterEdges, includeInnerEdges);

            // The input is typed to half edges, but the result is wrapped in the non-generic
            // GH_Condition to fit the untyped Condition_Param output.
            DA.SetData(0, new GH_Condition(edgeProxy));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("8E3394FA-2D41-465F-9BCC-81EAFE77FABE");
    }
}
