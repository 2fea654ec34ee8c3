/*
 * Turns a chosen member type into an IsMemberType condition over members and outputs it as a
 * condition typed on Member, so it can feed inputs that expect member conditions, such as the
 * member proxy. Only the type's Id reaches the condition, not the type object itself.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.Members;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Members
{
    public class IsMemberType_Component : STUDIOLicensedComponent
    {
        public IsMemberType_Component()
          : base("(Member) Is Member Type", "IsType", "Condition that checks if a member is a certain member type", "RenraNex", "Conditions")
        { }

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
            var member_type = new GH_MemberType();
            // Without a member type the method returns and the output stays empty.
            if (!DA.GetData(0, ref member_type)) return;

            // The wrapped value is cast with as to IMemberType and only its Id is passed on, so
            // the condition is built from the identifier alone.
            var condition = new IsMemberType((member_type.Value as IMemberType).Id);
            DA.SetData(0, new GH_Condition<Member>(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("D58B6C92-6CD6-4F8D-BEC6-31831E218849");
    }
}
