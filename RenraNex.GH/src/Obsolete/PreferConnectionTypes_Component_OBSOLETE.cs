/*
 * Hidden Grasshopper component that steers the connections of a structure toward types from a
 * ranked list. It unwraps the connection types in input order into a PreferConnectionTypes change
 * and limits that change with When to an optional connection condition. It wraps the result in a
 * ConnectionsProxy so it can be applied to a whole structure, applies it to a duplicate of the
 * input, regenerates the duplicate and outputs it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Connections;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Connection = RenraNex.Connections.Connection;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.GH.Obsolete
{
	public class PreferConnectionTypes_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public PreferConnectionTypes_Component_OBSOLETE() : base("Prefer Connection Types", "PrefCT",
			"Try to use the provided connection types for the connections of the provided members", "RenraNex",
			"05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT",
				"Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).",
				GH_ParamAccess.list);
			pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);

			// Only the condition is optional; the structure and the type list must both be
			// supplied.
			pManager[2].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure? ghStructure = null;
			List<GH_ConnectionType>? ghConnectionTypes = new();
			GH_Condition<Connection>? ghConnectionCondition = new GH_Condition<Connection>();
			// If either the structure or the type list cannot be read, the solve stops with no
			// output.
			if (!DA.GetData(0, ref ghStructure)) return;
			if (!DA.GetDataList(1, ghConnectionTypes)) return;
			
			// When the condition is unconnected, GetData leaves the default GH_Condition in place,
			// and its Value is what When receives.
			DA.GetData(2, ref ghConnectionCondition);

			// A wrapper can arrive with a null Value even though GetData succeeded, so this check
			// reports an error instead of letting the Duplicate call below throw.
			if (ghStructure?.Value == null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null.");
				return;
			}

			Structure structure = ghStructure!.Value.Duplicate();
			
			// Select keeps list order, so index 0 stays the highest-ranked type: inputs [A, B]
			// rank A above B.
			List<IConnectionType> connectionTypes = ghConnectionTypes.Select(ct => ct.Value).ToList();
			
			// Each connection takes the first type in the prioritized list that is valid for it.
			var modifyConnection = new PreferConnectionTypes()
			{
				RankedConnectionTypes = connectionTypes
			};

			var connectionChange = new ConnectionsProxy(modifyConnection.When(ghConnectionCondition?.Value));
			
			connectionChange.Apply(structure);
			
			structure.Regenerate();
			
			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new("82F60A3A-690F-4046-A01E-48BD4B58E029");
	}
}
