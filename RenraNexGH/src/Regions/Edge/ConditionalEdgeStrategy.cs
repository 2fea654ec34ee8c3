/*
 * Wraps an edge strategy with a half-edge condition. SolveInstance reads a GH_EdgeStrategy and a
 * GH_Condition over HalfEdge2d, builds the Conditional decorator from their values, and outputs it
 * as a new GH_EdgeStrategy. Input and output share the EdgeStrategy_Param type, so the result can
 * feed another component of this kind.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Edge.Decorators;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using GH_IO.Serialization;

namespace RenraNexGH.Regions.Edge
{
    public class ConditionalEdgeStrategy : STUDIOLicensedComponent
    {
        public ConditionalEdgeStrategy() : base(
                            name: "Conditional Edge Strategy",
                            nickname: "ECond",
                            description: "Create a condtional edge strategy",
                            category: "RenraNex",
                            subcategory: "04_Regions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new EdgeStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Both goo objects start as empty instances so GetData has a target to fill. Their
            // values are used only once both reads succeed.
            GH_EdgeStrategy gH_StrategyGoo = new GH_EdgeStrategy();
            GH_Condition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d> gH_ConditionGoo = new GH_Condition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>();

            if (!DA.GetData(0, ref gH_StrategyGoo)) return;
            // Both inputs are required. A missing strategy or condition ends the solve before
            // SetData, leaving the output empty.
            if (!DA.GetData(1, ref gH_ConditionGoo)) return;

            // The wrapped strategy comes first and the condition second, matching the constructor
            // order.
            var strategy = new Conditional(
                gH_StrategyGoo.Value,
                gH_ConditionGoo.Value);

            DA.SetData(0, new GH_EdgeStrategy(strategy));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper matches saved components by this Guid, so changing it stops existing
        /// definitions from loading this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("9AF2B159-EFE3-4499-BA9C-C17021C1B646");
    }
}
