/*
 * Removes member operations from a copy of the input structure, selecting them by a condition over
 * MemberOperationPair values. Both inputs are required, and either one missing ends the solve.
 * Unlike RemoveMembers and RemoveConnections, it calls no Regenerate after applying the change, so
 * the copy is output straight after RemoveOperations.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Obsolete
{
    public class RemoveMemberOperations_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public RemoveMemberOperations_Component_OBSOLETE() : base("Remove Member Operations", "RemoveOp", "Remove member operations in a structure based on a condition", "RenraNex", "05_Structures") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The condition's type parameter is MemberOperationPair, so this input accepts only
            // conditions over that type, not plain member conditions.
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Member-Operation Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure? structGoo = new GH_Structure();
            GH_Condition<MemberOperationPair> conditionCom = new GH_Condition<MemberOperationPair>();

            if (!DA.GetData(0, ref structGoo)) return;
            if (!DA.GetData(1, ref conditionCom)) return;

            // The duplicate receives the change, which keeps the incoming structure as it was.
            Structure structure = structGoo.Value.Duplicate();
            // The condition's Value goes to RemoveOperations unchanged, with no fallback when it
            // is null.
            new RemoveOperations(conditionCom?.Value).Apply(structure);

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("3F921470-D23A-4954-A905-98872CDE86F1");
    }
}
