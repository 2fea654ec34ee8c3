/*
 * Hidden Grasshopper component that removes the members matched by a member condition. It applies
 * a RemoveMembers change built from that condition to a duplicate of the input structure, then
 * regenerates and outputs the duplicate.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.GH.Obsolete
{
	public class RemoveMembers_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public RemoveMembers_Component_OBSOLETE() : base("Remove Members", "RemMem",
			"Remove members from a structure", "RenraNex", "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure ghStructure = new GH_Structure();
			GH_Condition<Member> ghCondition = new GH_Condition<Member>();
			if (!DA.GetData(0, ref ghStructure)) return;
			// The condition is required; if it cannot be read, nothing is removed and nothing is
			// output.
			if (!DA.GetData(1, ref ghCondition)) return;

			// Removal acts on this duplicate, not on the input's Value object.
			Structure structure = ghStructure.Value.Duplicate();
			
			var removeMembers = new RemoveMembers(ghCondition?.Value);

			removeMembers.Apply(structure);

			// Regenerate follows removal on the same duplicate, the same order used by the
			// modify-members and remove-connections components.
			structure.Regenerate();

			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new("D92982CF-F3A2-4457-8729-A725FDC315B2");
	}
}
