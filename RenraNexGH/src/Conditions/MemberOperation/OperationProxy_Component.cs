/*
 * Adapts a condition on IOperation into an OperationProxy and outputs it as an untyped condition,
 * so that, as the component description states, an operation test can be applied to a
 * member-operation pair. The one input is required, and SolveInstance reads it, wraps its Value
 * and writes the output in that order.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberOperation
{
    public class OperationProxy_Component : STUDIOLicensedComponent
    {
        public OperationProxy_Component()
          : base("(Member-Operation) Operation Proxy", "OpProx", "Condition that checks an operation condition as a proxy for a member-operation pair.", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<RenraNex.Operations.IOperation>(),
              "Operation Condition", "C", "Operation Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(),
              "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var op_condition = new GH_Condition<RenraNex.Operations.IOperation>();

            // A missing or unreadable operation condition ends the solve here, leaving the output
            // empty instead of wrapping an unset condition.
            if (!DA.GetData(0, ref op_condition)) return;

            var condition = new OperationProxy(op_condition.Value);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// The GUID identifies this component in saved definitions, so it must stay fixed for
        /// existing files to load it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("650392CE-DF42-4C71-B4A0-6A43E1FBDC30");
    }
}
