/*
 * Hidden Grasshopper component with no inputs that, on each solve, outputs a new IsStudMemberType
 * condition wrapped in GH_Condition; apart from the condition type and its id, it follows the same
 * pattern as IsHssMemberType_Component_OBSOLETE.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberTypes;
using RenraNex.GH.Core.Params;
using STUDIO.Core.Conditions;
using RenraNex.Conditions;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class IsStudMemberType_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public IsStudMemberType_Component_OBSOLETE()
          : base("(MemberType) Is Stud", "IsStud",
              "Condition that tests whether the member type is a Stud MemberType",
              "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// With no inputs registered, the component's output depends on nothing upstream, and every
        /// solve gives an equivalent condition.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output uses the non-generic Condition_Param, matching the GH_Condition that
            // SolveInstance sets.
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new IsStudMemberType is built on every solve instead of a single instance being
            // kept in a field.
            IsStudMemberType condition = new IsStudMemberType();
            DA.SetData(0, new GH_Condition(condition));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions refer to the component by this id, so changing it would break loading
        /// them.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("24F553B0-1EF1-4FA3-9B5F-04CF42FF802E");
    }
}
