/*
 * Adapts a condition on members into a MemberProxy and outputs it as an untyped condition, so
 * that, as the component description states, a member test can stand in for a condition on a
 * member-operation pair. SolveInstance reads the single required input, wraps its Value and writes
 * the single output.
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
    public class MemberProxy_Component : STUDIOLicensedComponent
    {
        public MemberProxy_Component()
          : base("(Member-Operation) Member Proxy", "MemProx", "Condition that checks a member condition as a proxy for a member-operation pair.", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<RenraNex.Members.Member>(),
              "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(),
              "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var member_condition = new GH_Condition<RenraNex.Members.Member>();

            // With no member condition supplied, the method exits early and no output is set, so
            // downstream components receive nothing rather than a proxy over an unset condition.
            if (!DA.GetData(0, ref member_condition)) return;

            var condition = new MemberProxy(member_condition.Value);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("257E4805-5739-448D-AF69-FB20FD9F4CC0");
    }
}
