/*
 * Builds a RemoveOperations change that targets member-operation pairs through one optional
 * condition on MemberOperationPair. It reads and unwraps the condition the same way the connection
 * removal component does, and it sets the inherited ShouldRegenerate flag to false.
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
using GeometryBase = Rhino.Geometry.GeometryBase;

namespace RenraNexGH.Structures.Changes
{
    public class RemoveMemberOperations_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override System.Guid ComponentGuid => new System.Guid("C8E4FF87-57F7-4912-82C3-9A33C3DB40D8");

        public RemoveMemberOperations_Component() : base("Remove Member Operations",
            "RemoveOp",
            "Remove member operations in a structure based on a condition",
            "RenraNex",
            "05_Structures"
            )
        {
            ShouldRegenerate = false;
        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH.Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Member-Operation Condition", GH_ParamAccess.item);
            // Because the condition is optional, a change is produced even when the input is
            // empty.
            pManager[InOffset].Optional = true;
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            GH.GH_Condition<MemberOperationPair> operationPairCondition = new GH.GH_Condition<MemberOperationPair>();

            // The GetData result is not checked, so an empty input leaves the newly created
            // wrapper in place.
            DA.GetData(InOffset, ref operationPairCondition);
            // A null wrapper gives a null condition instead of an exception.
            return new RemoveOperations(operationPairCondition?.Value);
        }
    }
}
