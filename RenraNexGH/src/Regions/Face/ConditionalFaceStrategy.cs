/*
 * Wraps a face strategy with a face condition. SolveInstance reads a GH_FaceStrategy and a
 * GH_Condition over Face2d, builds the Conditional decorator from the Face namespace using their
 * values, and outputs it as a new GH_FaceStrategy. Input and output share FaceStrategy_Param, so
 * results can be chained through further components of this kind.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Strategies.Face.Decorators;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using GH_IO.Serialization;

namespace RenraNexGH.Regions.Face
{
    public class ConditionalFaceStrategy : STUDIOLicensedComponent
    {
        public ConditionalFaceStrategy() : base(
            name: "Conditional Face Strategy",
            nickname: "FCond",
            description: "Create a condtional face strategy",
            category: "RenraNex",
            subcategory: "04_Regions")
        { }

        /// <summary>
        /// The quarternary exposure places this component in the fourth group of its subcategory.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new FaceStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<STUDIO.Core.Geometry.Subdivision.Face2d>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new FaceStrategy_Param(), "Strategy", "S", "Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The goo objects are created up front so GetData has a target to fill.
            GH_FaceStrategy gH_StrategyGoo = new GH_FaceStrategy();
            GH_Condition<STUDIO.Core.Geometry.Subdivision.Face2d> gH_ConditionGoo = new GH_Condition<STUDIO.Core.Geometry.Subdivision.Face2d>();

            if (!DA.GetData(0, ref gH_StrategyGoo)) return;
            // If either input is missing, the solve ends before SetData and no strategy is output.
            if (!DA.GetData(1, ref gH_ConditionGoo)) return;

            // The wrapped strategy is passed first and the condition second, matching the
            // constructor order.
            var strategy = new Conditional(
                gH_StrategyGoo.Value,
                gH_ConditionGoo.Value);

            DA.SetData(0, new GH_FaceStrategy(strategy));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions locate this component by this Guid.
        /// </summary>
        public override Guid ComponentGuid => new Guid("C5FA50A8-BC6F-466B-BBB6-29016050E111");
    }
}
