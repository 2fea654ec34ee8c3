/*
 * Grasshopper component that removes member operations from a structure. The operations are picked
 * out by a condition over MemberOperationPair values. The structure and the condition are both
 * required. After RemoveOperations.Execute runs on the structure returned by DuplicateStructure,
 * the structure is regenerated and output.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class RemoveMemberOperations_Component : STUDIOLicensedComponent
    {
        public RemoveMemberOperations_Component() : base(
            "Remove Member Operations", 
            "RemoveOp",
            "Remove member operations in a structure based on a condition", 
            "RenraNex", 
            "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The condition is typed on MemberOperationPair, so it is tested against member and
            // operation pairs rather than against members alone.
            pManager.AddParameter(new Condition_Param<MemberOperationPair>(), "Member-Operation Condition", "C", "Member-Operation Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<MemberOperationPair> ghCondition = new GH_Condition<MemberOperationPair>();
            if (!DA.GetData(0, ref ghStructure)) return;
            // If either required input is empty, the solve returns before any structure is
            // produced.
            if (!DA.GetData(1, ref ghCondition)) return;

            var structure = ghStructure.Value.DuplicateStructure();

            // The condition's Value goes straight to RemoveOperations.Execute, with no fallback
            // condition when it is null.
            RemoveOperations.Execute(structure, ghCondition.Value);

            // Regenerate is called only after every removal has been made.
            structure.Regenerate();
            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("3F921470-D23A-4954-A905-98872CDE86F1");
    }
}
