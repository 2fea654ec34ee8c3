/*
 * Sets chosen properties on the members of a copied structure that pass a member condition, then
 * regenerates the copy. The properties are name, normal, member type, priority and the two
 * justifications. Every input except the structure is optional. An unconnected input leaves its
 * nullable local at null, and that null is passed to the ModifyMembers change. The change is built
 * first and applied to the duplicate, and Regenerate runs last.
 */
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class ModifyMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public ModifyMembers_Component_OBSOLETE()
          : base("Modify Members", "ModMem", "Modify properties of members in a structure", "RenraNex", "05_Structures")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for member", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "The member type for this member", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", Grasshopper.Kernel.GH_ParamAccess.item);

            // Indices 1 to 7 are all optional, so only the structure at index 0 is needed for the
            // component to run.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = new GH_Structure();
            // Nullable locals keep an absent input apart from a real value, such as a Priority of
            // 0 or a zero-length normal.
            string Name = null;
            // The normal is converted with ToStudioVector3d only when a vector was actually
            // supplied; otherwise the change gets null.
            Rhino.Geometry.Vector3d? normal = null;
            GH_MemberType ghMemberType = new GH_MemberType();
            int? Priority = null;
            // The justifications arrive as integers and are cast to the enums by numeric value, so
            // an input of 2 becomes (XJustification)2; the input descriptions give 0/1/2 as
            // Left/Center/Right and Bottom/Middle/Top.
            int? XJust = null;
            int? YJust = null;
            GH_Condition<Member> ghCondition = new GH_Condition<Member>();

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // Results are ignored because each of these inputs may be missing, in which case the
            // local keeps its initial null or empty wrapper.
            DA.GetData(1, ref Name);
            DA.GetData(2, ref normal);
            DA.GetData(3, ref ghMemberType);
            DA.GetData(4, ref Priority);
            DA.GetData(5, ref XJust);
            DA.GetData(6, ref YJust);
            // An unconnected condition is replaced by TrueCondition<Member> when the change is
            // built, so every member is matched.
            DA.GetData(7, ref ghCondition);

            // create change
            ModifyMembers change = new ModifyMembers()
            {
                Condition = ghCondition.Value ?? new TrueCondition<Member>(),

                Name = Name,
                Normal = normal.HasValue ? normal.Value.ToStudioVector3d() : null,
                MemberType = ghMemberType.Value,
                Priority = Priority,

                XJustification = XJust == null ? null : (RenraNex.Members.XJustification?)XJust,
                YJustification = YJust == null ? null : (RenraNex.Members.YJustification?)YJust
            };

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // apply change
            change.Apply(structure);

            // regenerate design points
            structure.Regenerate();

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies this component in saved files by the GUID, so it has to stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("A477C320-59ED-4857-984F-E76073D4DF46");
    }
}
