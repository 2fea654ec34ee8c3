/*
 * Builds a RemoveMembers change from a single member condition read at InOffset. Unlike the other
 * removal components, this condition input is not marked optional, and GetChange checks the read.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using GH=RenraNex.GH.Core.Params;

using System.Drawing;
using System.Linq;
using GeometryBase = Rhino.Geometry.GeometryBase;
using RenraNex.Members;

namespace RenraNexGH.Structures.Changes
{
    public class RemoveMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("757B5907-C7A7-43B8-89EB-125BFB72E05E");

        public RemoveMembers_Component() : base("Remove Members",
            "RemMem",
            "Remove members from a structure",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH.Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            GH.GH_Condition<Member> memberCondition = new GH.GH_Condition<Member>();

            // When no condition can be read, GetChange returns null instead of building a change
            // with a missing condition.
            if (!DA.GetData(InOffset, ref memberCondition)) return null;
            // The null-conditional still guards against a null wrapper and passes a null condition
            // in that case.
            return new RemoveMembers(memberCondition?.Value);
        }
    }
}
