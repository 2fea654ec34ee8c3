/*
 * Turns a condition written for member types into a condition on members by wrapping it in a
 * MemberTypeProxy. SolveInstance reads the single input, builds the proxy and writes it as a
 * plain, untyped condition. With no input it returns early and the output stays empty.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Conditions.Members
{
    public class MemberTypeProxy_Component : STUDIOLicensedComponent
    {
        public MemberTypeProxy_Component() : base("(Member) MemberType Proxy", "MTProx", "Condition that uses a member's member type as a proxy", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input accepts only conditions typed to IMemberType, which the proxy lifts to the
            // member level.
            pManager.AddParameter(new Condition_Param<IMemberType>(), "Member Type Condition", "MT", "Member Type Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Condition<IMemberType> memberTypeCondition = new GH_Condition<IMemberType>();
            if (!DA.GetData(0, ref memberTypeCondition))
                return;

            // The proxy is given the unwrapped condition from Value.
            RenraNex.Conditions.Members.MemberTypeProxy memberTypeProxy = new RenraNex.Conditions.Members.MemberTypeProxy(memberTypeCondition.Value);
            DA.SetData(0, new GH_Condition(memberTypeProxy));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("0D6ABFD5-3FBC-401E-9C6D-242139412CE5");
    }
}
