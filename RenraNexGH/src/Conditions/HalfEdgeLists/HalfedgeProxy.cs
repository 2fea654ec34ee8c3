/*
 * Grasshopper component that builds a halfedge-list condition applying a halfedge condition to
 * each edge in the list. It reads a required HalfEdge2d condition and an optional integer match
 * type, passes both to the core HalfedgeProxy, and writes the wrapped result to its single output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.PSub.HalfEdgeLists;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNexGH.Conditions.HalfEdgeLists
{
    /// <summary>
    /// Condition that uses a halfedge list's edges as a proxy with a half edge condition
    /// </summary>
    public class HalfedgeProxy : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HalfedgeProxy() : base("(Halfedge List) Halfedge Proxy", "Edge", "Condition that uses a halfedge list's edges as a proxy with a half edge condition", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.septenary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The typed parameter accepts only conditions over HalfEdge2d, which is the element
            // type the proxy applies them to.
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>(), "HalfEdge Condition", "C", "HalfEdge Condition", GH_ParamAccess.item);
            // The default of 2 matches the local starting value in SolveInstance. The description
            // maps 0, 1 and 2 to None, Any and All.
            pManager.AddIntegerParameter("MatchType", "M", "Match Type. 0 = None, 1 = Any, 2 = All", GH_ParamAccess.item, 2);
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
            // This is a placeholder wrapper; GetData replaces it when input 0 has data.
            var halfEdgeCondition = new GH_Condition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>();
            int iMatchType = 2;

            if (!DA.GetData(0, ref halfEdgeCondition)) return;
            // The return value is ignored, so a failed read keeps 2.
            DA.GetData(1, ref iMatchType);

            // The name is fully qualified because this component class is also called
            // HalfedgeProxy, so an unqualified name would resolve to the component. The integer is
            // cast directly to MatchType.
            var cond = new STUDIO.Core.Conditions.PSub.HalfEdgeLists.HalfedgeProxy(halfEdgeCondition.Value, (MatchType)iMatchType);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("8E97DCD3-D55E-467C-AB07-38D6A772B10F");
    }
}
