/*
 * Builds a MembersInAssemblyIntersectWithoutConnecting check, optionally limited by a member
 * condition, and returns it to CheckComponentBase to publish as a health check. The check is not
 * run here; RunHealthCheck_Component takes it as input and applies it to a structure.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.Utility.QC.Assembly;
using RenraNexGH.Base;

// ReSharper disable ArrangeNamespaceBody

namespace RenraNexGH.QC.Checks
{
    public class ClashWithinAssemblies_Component : CheckComponentBase
    {
        #region Constructors

        public ClashWithinAssemblies_Component() : base("Clash Within Assemblies", "Clash", "Checks to ensure no members within an assembly clash without having a connection.")
        {
        }

        #endregion Constructors

        #region Overrides of CheckComponentBase

        /// <summary>
        /// This GUID must stay fixed because Grasshopper uses it to identify the component in saved
        /// definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2f014eb7-5ca4-4894-bfbb-2ff3b49aa1fb");

        #endregion Overrides of CheckComponentBase

        #region Overrides of STUDIOComponent

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNex.GH.Core.Params.Condition_Param<RenraNex.Members.Member>(), "Member Condition", "C", "Optional condition for which members to check", GH_ParamAccess.item);

            // The condition input is optional, so a check is still produced when nothing is
            // connected.
            pManager[0].Optional = true;
        }

        #region Overrides of Component

        protected override AssemblyCheck GetCheck(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // The wrapper is created first because GetData writes through a ref argument, and the
            // wrapper is left as it is when input 0 has no data.
            RenraNex.GH.Core.Params.GH_Condition<RenraNex.Members.Member> _condition = new RenraNex.GH.Core.Params.GH_Condition<RenraNex.Members.Member>();
            DA.GetData(0, ref _condition);

            MembersInAssemblyIntersectWithoutConnecting check = new MembersInAssemblyIntersectWithoutConnecting();

            // Whatever the wrapper holds after GetData, including the value of an empty wrapper,
            // becomes the check's Condition.
            check.Condition = _condition.Value;

            return check;
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent
    }
}
