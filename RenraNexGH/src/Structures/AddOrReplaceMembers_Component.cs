using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that adds new members to a structure and replaces existing ones whose Id matches.
	/// </summary>
	public class AddOrReplaceMembers_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the AddOrReplaceMembers_Component class.
		/// </summary>
		public AddOrReplaceMembers_Component()
		  : base(
                  "Add or Replace Members",
                  "AddMem",
                  "Add or replace members in a structure",
                  "RenraNex",
                  "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new Member_Param(), "Members", "M", "Members to add or replace (must have matching ID to replace)", GH_ParamAccess.list);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure input_structure = null;
			List<GH_Member> gh_members = new List<GH_Member>();
			if (!DA.GetData(0, ref input_structure)) return;
			if (!DA.GetDataList(1, gh_members)) return;

			Structure newStructure = input_structure.Value.DuplicateStructure();

			// Members with a null value are dropped. The query is lazy, so each ToList below runs
			// Duplicate again, and the two lists hold separate copies.
			var members = gh_members.Where(m => m.Value != null).Select(m => m.Value.Duplicate());
			// Both lists are materialised before anything is added. Otherwise a newly added member
			// would match Contains and also land in the replace list.
			var membersToAdd = members.Where(m => !newStructure.Members.Contains(m.Id)).ToList();
			var membersToReplace = members.Where(m => newStructure.Members.Contains(m.Id)).ToList();

			//Add Members
			if (membersToAdd.Any())
			{
				try
				{
					StructureHelpers.AddMembers(newStructure, membersToAdd);
					// The Any check guarantees First has an item here.
					newStructure.Solve(membersToAdd.First().Id);
					StructureHelpers.AddMembersToAssemblies(newStructure, membersToAdd);
				}
				catch
				{
					// Any exception aborts the whole solve. The output is set to null rather than
					// passing on a partly modified structure.
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Failed to add members to structure");
					DA.SetData(0, null);
					return;
				}
			}

			//Replace Members
			if (membersToReplace.Any())
			{
				try
				{
					StructureHelpers.ReplaceMembers(newStructure, membersToReplace);
					newStructure.Solve(membersToReplace.First().Id);
					StructureHelpers.AddMembersToAssemblies(newStructure, membersToReplace);
				}
				catch
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Failed to replace members in structure");
					DA.SetData(0, null);
					return;
				}
			}

			//Return Structure
			DA.SetData(0, new GH_Structure(newStructure));
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("87FC6BF1-06EB-47B7-863C-2C2DB0A91533");
	}
}
