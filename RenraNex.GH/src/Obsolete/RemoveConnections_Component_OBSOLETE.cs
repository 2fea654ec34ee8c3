/*
 * Hidden Grasshopper component that removes the connections matched by a connection condition. It
 * builds a RemoveConnections change from the condition, applies it to a duplicate of the input
 * structure, regenerates that duplicate and outputs it.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.GH.Obsolete
{
	public class RemoveConnections_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public RemoveConnections_Component_OBSOLETE() : base("Remove Connections", "RemCon",
			"Remove connections from a structure", "RenraNex", "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure ghStructure = new GH_Structure();
			GH_Condition<Connection> ghCondition = new GH_Condition<Connection>();
			if (!DA.GetData(0, ref ghStructure)) return;
			// The condition is required, so without it the solve stops before the structure is
			// duplicated.
			if (!DA.GetData(1, ref ghCondition)) return;

			Structure structure = ghStructure.Value.Duplicate();

			// GetData has succeeded by this point, so the Value that was read from the input
			// decides which connections are removed.
			var removeConnections = new RemoveConnections(ghCondition?.Value);

			removeConnections.Apply(structure);

			// Regenerate runs on the same duplicate after removal, before it is wrapped for
			// output.
			structure.Regenerate();

			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new("ECD42006-5763-4155-A57A-21340F74051A");
	}
}
