/*
 * Hidden Grasshopper component that removes member operations chosen by a condition over
 * member-operation pairs. It builds a RemoveOperations change from that condition and wraps it in
 * a MembersProxy so the per-member change can be applied to a whole structure. It applies the
 * result to a duplicate of the input, which becomes the output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.GH.Obsolete
{
	public class RemoveMemberOperations_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public RemoveMemberOperations_Component_OBSOLETE() : base("Remove Member Operations", "RemoveOp",
			"Remove member operations in a structure based on a condition", "RenraNex", "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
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
			// Both inputs are required; a failed read of either ends the solve with no output.
			if (!DA.GetData(1, ref ghCondition)) return;

			Structure structure = ghStructure.Value.Duplicate();

			// The condition is over MemberOperationPair values, so it goes into RemoveOperations
			// directly rather than through When as in the member and connection components.
			var removeOps = new RemoveOperations(ghCondition?.Value);
			
			var removeOperations = new MembersProxy(removeOps);

			removeOperations.Apply(structure);

			// The output holds the duplicate after removal, with no Regenerate call in between.
			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new ("3F921470-D23A-4954-A905-98872CDE86F1");
	}
}
