/*
 * Hidden Grasshopper component that reorders the members of a structure according to a list of
 * member conditions. It unwraps the conditions into one ReorderMembers change and applies that
 * change to a duplicate of the input structure, which becomes the output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Changes.Structures;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using Structure = RenraNex.Structures.Structure;
using System.Linq;

namespace RenraNex.GH.Obsolete
{
	public class OrderMembers_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public OrderMembers_Component_OBSOLETE() : base("Order Members", "Order", "Order the members in a structure based on conditions", "RenraNex", "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new Condition_Param<Member>(), "Member Conditions", "C", "Member Conditions", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure ghStructure = new GH_Structure();
			List<GH_Condition<Member>> ghConditions = new();
			if (!DA.GetData(0, ref ghStructure)) return;
			// The return value is ignored. The conditions keep their input order when unwrapped,
			// and a wrapper whose Value is null is passed on as a null entry rather than skipped.
			DA.GetDataList(1, ghConditions);

			var reorder = new ReorderMembers(ghConditions.Select(c => c.Value).ToList());

			Structure structure = ghStructure.Value.Duplicate();

			// The change acts only on the duplicate, and the output wraps that same object.
			reorder.Apply(structure);

			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new("32431F01-22DB-43C8-8441-239DF3EC1F07");
	}
}
