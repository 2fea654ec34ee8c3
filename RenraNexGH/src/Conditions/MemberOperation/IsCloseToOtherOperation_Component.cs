/*
 * Builds an IsCloseToOtherOperation condition from a distance and an optional IOperation condition
 * that narrows which other operations count, and outputs the result as an untyped condition. The
 * filter falls back to a TrueCondition when it is absent, so the distance alone is enough to
 * produce an output.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberOperation
{
    public class IsCloseToOtherOperation_Component : STUDIOLicensedComponent
    {
        public IsCloseToOtherOperation_Component()
          : base("(Member-Operation) Is Close To Other Operation", "DToOp", "Condition that checks whether an operation is less than the given distance to another operation.", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to other operation", GH_ParamAccess.item, 5.0);
            pManager.AddParameter(new Condition_Param<RenraNex.Operations.IOperation>(), "Operation Filter", "O", "Optional condition to filter considered operations", GH_ParamAccess.item);
            // The optional flag on index 1 lets solving proceed with nothing connected to the
            // filter.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var too_close_distance = 5.0;
            // This fresh wrapper is the value left in place when the optional input is empty,
            // which is why the next step has to handle a null Value.
            var operation_condition = new GH_Condition<RenraNex.Operations.IOperation>();

            DA.GetData(0, ref too_close_distance);
            DA.GetData(1, ref operation_condition);

            // Either a null wrapper or a null Value falls back to a TrueCondition over IOperation,
            // so the constructor is never handed a null filter.
            var op_conditon = operation_condition?.Value ?? new TrueCondition<RenraNex.Operations.IOperation>();

            var condition = new IsCloseToOtherOperation(too_close_distance, op_conditon);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("797C6FD8-FF42-4416-B41A-CA54F20C3CE4");
    }
}
