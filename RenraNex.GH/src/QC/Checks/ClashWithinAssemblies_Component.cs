/*
 * Builds a clash check that flags members inside one assembly which intersect without a
 * connection, optionally limited by a member condition. The inherited base wraps the returned
 * check as the component's output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using System;
using RenraNex.Members;
using RenraNex.Utility.QC.Assembly;

namespace RenraNex.GH.QC.Checks
{
    public class ClashWithinAssemblies_Component : CheckComponentBase
    {
        public ClashWithinAssemblies_Component() : base("Clash Within Assemblies", "Clash", "Checks to ensure no members within an assembly clash without having a connection.") { }
        public override Guid ComponentGuid => new Guid("2f014eb7-5ca4-4894-bfbb-2ff3b49aa1fb");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Optional condition for which members to check", GH_ParamAccess.item);
            // With the condition optional, the component still solves when nothing is wired.
            pManager[0].Optional = true;
        }

        protected override AssemblyCheck GetCheck(IGH_DataAccess DA)
        {
            // If input 0 is empty, GetData leaves this fresh wrapper in place and its Value is
            // handed to the check unchanged, since the return of GetData is not tested.
            GH_Condition<Member> memberCondition = new GH_Condition<Member>();
            DA.GetData(0, ref memberCondition);
            return new MembersInAssemblyIntersectWithoutConnecting() { Condition = memberCondition.Value };
        }
    }
}
