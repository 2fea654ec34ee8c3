/*
 * Hidden Grasshopper component that edits members of a structure. It gathers whichever optional
 * member properties were supplied into one ModifyMember change and limits it with When to the
 * member condition. It wraps that change in a MembersProxy so the per-member change can be applied
 * to a whole structure, then applies it to a duplicate of the input structure, regenerates that
 * duplicate and outputs it.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using Member = RenraNex.Members.Member;
using Structure = RenraNex.Structures.Structure;
using Vector3d = Rhino.Geometry.Vector3d;

namespace RenraNex.GH.Obsolete
{
	public class ModifyMembers_Component_OBSOLETE : STUDIOLicensedComponent
	{
		public ModifyMembers_Component_OBSOLETE() : base("Modify Members", "ModMem", "Modify properties of members in a structure", "RenraNex", "05_Structures")
		{
		}

		/// <summary>
		/// Hidden exposure keeps the component off the toolbar while still letting saved
		/// definitions that use it load.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
			pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member",
				GH_ParamAccess.item);
			pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member",
				GH_ParamAccess.item);
			pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
			pManager.AddIntegerParameter("X Justification", "X",
				"X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
			pManager.AddIntegerParameter("Y Justification", "Y",
				"Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
			pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);

			// Indices 1 to 7 follow the registration order above, so only the structure at index 0
			// is required; reordering inputs means updating these indices and the GetData indices
			// together.
			pManager[1].Optional = true;
			pManager[2].Optional = true;
			pManager[3].Optional = true;
			pManager[4].Optional = true;
			pManager[5].Optional = true;
			pManager[6].Optional = true;
			pManager[7].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure ghStructure = new GH_Structure();
			// Nullable locals stay null when their optional input is unconnected, because GetData
			// then returns false and leaves the ref value untouched; each null is passed straight
			// into ModifyMember.
			string? name = null;
			Vector3d? normal = null;
			GH_MemberType ghMemberType = new GH_MemberType();
			int? priority = null;
			int? xJust = null;
			int? yJust = null;
			GH_Condition<Member> ghMemberCondition = new GH_Condition<Member>();

			// Without a structure the solve ends here and nothing is output.
			if (!DA.GetData(0, ref ghStructure)) return;
			DA.GetData(1, ref name);
			DA.GetData(2, ref normal);
			DA.GetData(3, ref ghMemberType);
			DA.GetData(4, ref priority);
			DA.GetData(5, ref xJust);
			DA.GetData(6, ref yJust);
			DA.GetData(7, ref ghMemberCondition);

			// Justifications are cast from int to enum by underlying value, so an input of 2
			// becomes (XJustification)2; the 0/1/2 meanings in the input descriptions hold only
			// while the enum values match them.
			var modifyMember = new ModifyMember()
				{Name = name, Normal = normal?.ToStudioVector3d(), MemberType = ghMemberType.Value, Priority = priority, XJustification = xJust == null ? null : (XJustification)xJust.Value, YJustification = yJust == null ? null : (YJustification)yJust.Value};

			var mchange = new MembersProxy(modifyMember.When(ghMemberCondition.Value));

			// Apply and Regenerate act on this duplicate, not on the input's Value object.
			Structure structure = ghStructure.Value.Duplicate();

			mchange.Apply(structure);
			
			structure.Regenerate();
			
			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Grasshopper finds the component in saved files by this GUID, so changing it stops
		/// existing definitions from resolving it.
		/// </summary>
		public override Guid ComponentGuid => new("A477C320-59ED-4857-984F-E76073D4DF46");
	}
}
