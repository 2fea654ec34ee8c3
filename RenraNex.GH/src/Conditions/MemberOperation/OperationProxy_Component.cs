/*
 * Converts an operation condition into a member-operation condition through OperationProxy. The
 * typed GH_Condition<IOperation> read from input 0 supplies its Value to the OperationProxy
 * constructor. The proxy then goes out wrapped in an untyped GH_Condition.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Operations;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberOperation
{
    public class OperationProxy_Component : STUDIOLicensedComponent
    {

        public OperationProxy_Component()
          : base("(Member-Operation) Operation Proxy", "OpProx", "Condition that checks an operation condition as a proxy for a member-operation pair.",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access on both the input and the output means one proxy is built per incoming
            // operation condition.
            pManager.AddParameter(new Condition_Param<IOperation>(), "Operation Condition", "C", "Operation Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<IOperation> opCond = new GH_Condition<IOperation>();
            // The placeholder created above is replaced by the incoming wrapper. If nothing is
            // collected, the method returns before the proxy is constructed.
            if (!DA.GetData(0, ref opCond)) return;

            OperationProxy cond = new OperationProxy(opCond.Value);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("650392CE-DF42-4C71-B4A0-6A43E1FBDC30");
    }
}
