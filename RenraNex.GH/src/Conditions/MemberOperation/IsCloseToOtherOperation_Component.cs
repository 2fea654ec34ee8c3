/*
 * Creates an IsCloseToOtherOperation condition from a distance and an optional IOperation filter
 * that restricts which other operations are measured against. SolveInstance reads both inputs
 * without checking the results. It falls back to a TrueCondition<IOperation> when no filter value
 * is available, then publishes the condition as an untyped GH_Condition.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberOperation;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using RenraNex.Operations;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberOperation
{
    public class IsCloseToOtherOperation_Component : STUDIOLicensedComponent
    {

        public IsCloseToOtherOperation_Component()
          : base("(Member-Operation) Is Close To Other Operation", "DToOp", "Condition that checks whether an operation is less than the given distance to another operation.",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to other operation", GH_ParamAccess.item, 5.0);
            pManager.AddParameter(new Condition_Param<IOperation>(), "Operation Filter", "O", "Optional condition to filter considered operations", GH_ParamAccess.item);
            // Without this flag, an unconnected filter input would stop the component from
            // solving. Making it optional lets the fallback below take effect.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double distance = 5.0;
            GH_Condition<IOperation> operationFilter = new GH_Condition<IOperation>();

            DA.GetData(0, ref distance);
            DA.GetData(1, ref operationFilter);

            // The ?. guards against a null wrapper and the ?? replaces a null Value, so the
            // condition always receives a filter object. For example, with the filter unconnected
            // and a null placeholder Value, a TrueCondition is used.
            ICondition<IOperation> filter = operationFilter?.Value ?? new TrueCondition<IOperation>();

            IsCloseToOtherOperation cond = new IsCloseToOtherOperation(distance, filter);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("797C6FD8-FF42-4416-B41A-CA54F20C3CE4");
    }
}
