/*
 * Grasshopper component that edits member properties across a structure. SolveInstance reads the
 * structure plus seven optional inputs: name, normal, member type, priority, two justification
 * integers and a member condition. It converts them into the types ModifyMembers expects and runs
 * that object on the structure returned by DuplicateStructure. It then regenerates that structure
 * and outputs it. Nullable inputs left empty reach ModifyMembers as null.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenraNex.Conditions;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class ModifyMembers_Component : STUDIOLicensedComponent
    {
        public ModifyMembers_Component() : base(
            "Modify Members", 
            "ModMem", 
            "Modify properties of members in a structure",
            "RenraNex", 
            "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Input indices 0 to 7 follow the order of these calls and must match the GetData indices
        /// in SolveInstance. Each Optional line targets the input registered just above it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member", GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
            pManager[4].Optional = true;
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
            pManager[5].Optional = true;
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
            pManager[6].Optional = true;
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.item);
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            string? name = null;
            Vector3d? normal = null;
            // Unlike the nullable locals, the member type starts as a new GH_MemberType. When no
            // member type arrives, its default Value is what reaches ModifyMembers.
            GH_MemberType ghMemberType = new GH_MemberType();
            int? priority = null;
            int? xJust = null;
            int? yJust = null;
            GH_Condition<Member> ghCondition = new GH_Condition<Member>();

            // Without a structure nothing is computed. Every other read may fail and leave its
            // default in place.
            if (!DA.GetData(0, ref ghStructure)) return; 
            DA.GetData(1, ref name);
            DA.GetData(2, ref normal);
            DA.GetData(3, ref ghMemberType);
            DA.GetData(4, ref priority);
            DA.GetData(5, ref xJust);
            DA.GetData(6, ref yJust);
            DA.GetData(7, ref ghCondition);

            var modifyMembers = new ModifyMembers()
            {
                Condition = ghCondition.Value ?? new TrueCondition<Member>(),
                Name = name,
                Normal = normal?.ToStudioVector3d(),
                MemberType = ghMemberType.Value,
                Priority = priority,
                XJustification = xJust.HasValue ? (RenraNex.Members.XJustification?)xJust : null,
                YJustification = yJust.HasValue ? (RenraNex.Members.YJustification?)yJust : null
            };

            // Edits run on the object returned by DuplicateStructure, and Regenerate follows once
            // all edits are applied.
            var structure = ghStructure.Value.DuplicateStructure();
            modifyMembers.Execute(structure);
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved Grasshopper definitions refer to the component by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A477C320-59ED-4857-984F-E76073D4DF46");
    }
}
