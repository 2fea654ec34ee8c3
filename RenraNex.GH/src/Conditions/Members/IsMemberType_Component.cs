/*
 * Builds a member condition that matches members of a chosen member type. The input arrives as a
 * GH_MemberType. Only the Id of its Value is handed to IsMemberType, and the condition is output
 * typed to Member. Without input, SolveInstance returns and nothing is output.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;

namespace RenraNex.GH.Conditions.Members
{
    public class IsMemberType_Component : STUDIOLicensedComponent
    {
        public IsMemberType_Component() : base("(Member) Is Member Type", "IsType", "Condition that checks if a member is a certain member type", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberType_Param(), "MemberType", "MT", "Member Type to filter by", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_MemberType memberType = new GH_MemberType();
            if (!DA.GetData(0, ref memberType))
                return;

            // The condition receives only the identifier, not the member type object itself.
            RenraNex.Conditions.Members.IsMemberType isMemberType = new RenraNex.Conditions.Members.IsMemberType(memberType.Value.Id);
            DA.SetData(0, new GH_Condition<Member>(isMemberType));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D58B6C92-6CD6-4F8D-BEC6-31831E218849");
    }
}
