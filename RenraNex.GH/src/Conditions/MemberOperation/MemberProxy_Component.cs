/*
 * Passes a member condition into the member-operation MemberProxy and outputs the result as an
 * untyped condition. SolveInstance takes a GH_Condition<Member> from input 0 and passes its Value
 * to MemberProxy. It then sets the proxy, wrapped in a GH_Condition, on output 0.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Params;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Members;
using RenraNex.Operations;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberOperation
{
    public class MemberProxy_Component : STUDIOLicensedComponent
    {

        public MemberProxy_Component()
          : base("(Member-Operation) Member Proxy", "MemProx", "Condition that checks a member condition as a proxy for a member-operation pair.",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<Member> memberCond = new GH_Condition<Member>();
            // When no member condition arrives, the solve ends here and output 0 receives nothing
            // for this iteration.
            if (!DA.GetData(0, ref memberCond)) return;

            MemberProxy cond = new MemberProxy(memberCond.Value);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        /// <summary>
        /// This GUID differs from that of the member-connection MemberProxy_Component. Keep it
        /// fixed, since Grasshopper matches saved components to their types by this value.
        /// </summary>
        public override Guid ComponentGuid => new Guid("257E4805-5739-448D-AF69-FB20FD9F4CC0");
    }
}
