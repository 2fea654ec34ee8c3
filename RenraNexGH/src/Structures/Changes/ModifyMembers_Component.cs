/*
 * Builds a ModifyMembers change from seven optional inputs that set the name, normal, member type,
 * priority and X/Y justification of the members picked by a condition. RegisterChangeInputParams
 * registers the inputs, and GetChange reads them back by position at InOffset through InOffset +
 * 6, so both lists must keep the same order. Values that are not supplied stay null and go into
 * the change as null, while the condition falls back to a TrueCondition.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Commands;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.RhinoCommon.Extensions;
using System.Drawing;
using GH = RenraNex.GH.Core.Params;

namespace RenraNexGH.Structures.Changes
{
    public class ModifyMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this GUID, so it must not
        /// change.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("39342B06-0324-4560-9392-98D368FDEECB");

        public ModifyMembers_Component() : base(
            "Modify Members",
            "ModMem",
            "Modify properties of members in a structure",
            "RenraNex",
            "05_Structures"
            )
        {
        }

        //==============================================================
        // Inputs
        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name for member", GH_ParamAccess.item);
            pManager.AddVectorParameter("Normal Vector", "V", "Vector representing normal for member", GH_ParamAccess.item);
            pManager.AddParameter(new GH.MemberType_Param(),
                "Member Type",
                "MT",
                "The member type for this member",
                GH_ParamAccess.item);
            pManager.AddIntegerParameter("Priority", "P", "Priority of the member", GH_ParamAccess.item);
            pManager.AddIntegerParameter("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top", GH_ParamAccess.item);
            pManager.AddParameter(new GH.Condition_Param<Member>(),
                "Member Condition",
                "C",
                "Member Condition",
                GH_ParamAccess.item);
            // All seven inputs are optional, so a caller can set only the properties it wants to
            // change.
            pManager[InOffset].Optional = true;
            pManager[InOffset + 1].Optional = true;
            pManager[InOffset + 2].Optional = true;
            pManager[InOffset + 3].Optional = true;
            pManager[InOffset + 4].Optional = true;
            pManager[InOffset + 5].Optional = true;
            pManager[InOffset + 6].Optional = true;

        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            // Each local starts as null or as a fresh wrapper. The GetData results below are
            // ignored, so an input without data leaves its local at this starting value.
            string name = null;
            Vector3d? normal = null;
            GH.GH_MemberType memberType = new GH.GH_MemberType();
            int? priority = null;
            int? xJust = null;
            int? yJust = null;
            GH.GH_Condition<Member> memberCondition = new GH.GH_Condition<Member>();

            DA.GetData(InOffset, ref name);
            DA.GetData(InOffset + 1, ref normal);
            DA.GetData(InOffset + 2, ref memberType);
            DA.GetData(InOffset + 3, ref priority);
            DA.GetData(InOffset + 4, ref xJust);
            DA.GetData(InOffset + 5, ref yJust);
            DA.GetData(InOffset + 6, ref memberCondition);
            // The null-conditional steps keep missing inputs as null: an absent normal gives a
            // null Normal, and a null wrapper gives a null MemberType. The justification integers
            // are cast straight to the enums, so xJust = 2 becomes (XJustification?)2 and null
            // stays null. Condition is never null, because it falls back to a new
            // TrueCondition<Member>.
            return new ModifyMembers()
            {
                Condition = memberCondition?.Value ?? new TrueCondition<Member>(),
                Name = name,
                Normal = normal?.ToStudioVector3d(),
                MemberType = memberType?.Value,
                Priority = priority,
                XJustification = (xJust == null) ? null : (XJustification?)xJust,
                YJustification = (yJust == null) ? null : (YJustification?)yJust
            };


        }




    }
}
