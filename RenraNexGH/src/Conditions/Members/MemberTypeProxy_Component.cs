/*
 * Lifts a condition on member types into a MemberTypeProxy and outputs it as an untyped condition,
 * so that, per the component description, a member is tested through its member type. The single
 * input is required, and it is read, wrapped and written in sequence.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
    public class MemberTypeProxy_Component : STUDIOLicensedComponent
    {
        public MemberTypeProxy_Component()
          : base("(Member) MemberType Proxy", "MTProx", "Condition that uses a member's member type as a proxy", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<IMemberType>(),
              "Member Type Condition", "MT", "Member Type Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(),
              "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var member_type_condition = new GH_Condition<IMemberType>();

            // Returning when the member type condition is missing leaves the output empty instead
            // of wrapping an unset condition.
            if (!DA.GetData(0, ref member_type_condition)) return;

            var condition = new MemberTypeProxy(member_type_condition.Value);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// This GUID is how saved definitions find the component, so changing it would detach
        /// existing instances.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0D6ABFD5-3FBC-401E-9C6D-242139412CE5");
    }
}
