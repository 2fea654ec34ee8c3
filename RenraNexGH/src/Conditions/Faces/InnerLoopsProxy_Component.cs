/*
 * Grasshopper component that builds a face condition over the face's inner edge loops, each
 * treated as a halfedge list. A required checker condition and an optional selector condition,
 * both over halfedge lists, are read along with an integer match type. A missing selector is
 * replaced with a TrueCondition. The values are passed to InnerLoopsProxy with the selector first
 * and the checker second, and the wrapped result goes to the single output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Conditions.PSub.Faces;
using HalfEdgeList2d = STUDIO.Core.Geometry.DoublyConnectedEdgeList.HalfEdgeList<STUDIO.Core.Geometry.Point2d, STUDIO.Core.Geometry.Line2d, STUDIO.Core.Geometry.Subdivision.Vertex2d, STUDIO.Core.Geometry.Subdivision.HalfEdge2d, STUDIO.Core.Geometry.Subdivision.Face2d>;

namespace RenraNexGH.Conditions.Faces
{
    /// <summary>
    /// Create Inner Loop Proxy condition
    /// </summary>
    public class InnerLoopsProxy_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public InnerLoopsProxy_Component() : base("(Face) Inner Loops Proxy", "ILoops", "Condition that uses a face's inner edge loops (Halfedge List) as proxies.", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is the checker. It is passed to InnerLoopsProxy as the second argument.
            pManager.AddParameter(new Condition_Param<HalfEdgeList2d>(), "Checker Condition", "C", "Halfedge List Condition", GH_ParamAccess.item);
            // Input 1 is the selector. It is passed to InnerLoopsProxy as the first argument.
            pManager.AddParameter(new Condition_Param<HalfEdgeList2d>(), "Selector Condition", "S", "Halfedge List Condition", GH_ParamAccess.item);
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
            // Index 1 refers to the selector because indices follow registration order. Inserting
            // a parameter earlier would make a different input optional.
            pManager[1].Optional = true;
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<HalfEdgeList2d> checker = new GH_Condition<HalfEdgeList2d>();
            // When the optional selector is unconnected, GetData fails and this fresh wrapper
            // stays in place. The null checks in the constructor call handle that case.
            GH_Condition<HalfEdgeList2d> selector = new GH_Condition<HalfEdgeList2d>();
            int iMatchType = 2;

            // Only the checker is required. Failures reading the selector or the match type are
            // ignored, and the starting values are kept.
            if (!DA.GetData(0, ref checker)) return;
            DA.GetData(1, ref selector);
            DA.GetData(2, ref iMatchType);

            // If selector is null or its Value is null, a TrueCondition over halfedge lists is
            // passed instead. The cast gives both branches of ?? the common type
            // ICondition<HalfEdgeList2d>. The match type integer is cast directly to MatchType.
            var cond = new InnerLoopsProxy((ICondition<HalfEdgeList2d>)(selector?.Value ?? new TrueCondition<HalfEdgeList2d>()), checker.Value, (MatchType)iMatchType);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("5DAA07D7-B2F2-4CA6-B20E-EEAE6A9166C5");
    }
}
