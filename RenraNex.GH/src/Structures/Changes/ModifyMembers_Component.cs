/*
 * Builds a change that edits properties of members in a structure: name, normal, member type,
 * priority and both justifications. Every input is optional and removable, and an unset one
 * reaches ModifyMember as null. The modification is gated by an optional member condition via When
 * and wrapped in MembersProxy to become an IChange<Structure>.
 */
using Grasshopper.Kernel;

using RenraNex.Changes.Members;
using RenraNex.Changes.Structures;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.Members;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Components.Keyed.Extensions;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;

using RenraNex.GH.Core.Resources;
using RenraNex.Structures;

using System;
using System.Drawing;

namespace RenraNex.GH.Structures.Changes
{
    public class ModifyMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid => new Guid("67af4475-fa98-4315-92ea-812426ff3d0d");

        public ModifyMembers_Component()
         : base("Modify Members", "ModMem",
             "Modify properties of members in a structure",
             "RenraNex", "05_Structures")
        { 
        }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            registry.AddText("Name", "N", "Name for member").Optional().Removable();
            registry.AddVector("Normal Vector", "V", "Vector representing normal for member").Optional().Removable();
            registry.AddMemberType("Member Type", "MT", "The member type for this member").Optional().Removable();
            registry.AddInteger("Priority", "P", "Priority of the member").Optional().Removable();
            // Justifications are taken as plain integers and cast to enums in GetChange. The
            // numbers in the descriptions are the values the user types.
            registry.AddInteger("X Justification", "X", "X Justification of the member. 0 = Left, 1 = Center, 2 = Right").Optional().Removable();
            registry.AddInteger("Y Justification", "Y", "Y Justification of the member. 0 = Bottom, 1 = Middle, 2 = Top").Optional().Removable();
            registry.AddCondition<Member>("Member Condition", "C", "Member Condition").Optional().Removable();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            string name = access.Text("Name").OrNull();
            // The Rhino vector is converted with ToStudioVector3d only when present. The
            // null-conditional operator keeps an unset input as null instead of converting a
            // default vector.
            var normal = access.Vector("Normal Vector").OrNullable()?.ToStudioVector3d();
            IMemberType memberType = access.MemberType("Member Type").OrNull();
            // Priority and both justifications use int? so that an empty input stays null rather
            // than becoming 0. Zero is also a meaningful justification value.
            int? priority = access.Integer("Priority").OrNullable();
            int? x_just = access.Integer("X Justification").OrNullable();
            int? y_just = access.Integer("Y Justification").OrNullable();
            var condition = access.Condition<Member>("Member Condition").OrNull();

            var modification = new ModifyMember()
            {
                Name = name,
                Normal = normal,
                MemberType = memberType,
                Priority = priority,
                XJustification = (XJustification?)x_just,
                YJustification = (YJustification?)y_just,
            };

            // When attaches the condition, null if none was given, to the per-member modification.
            // MembersProxy lifts it to the structure level.
            return new MembersProxy(modification.When(condition));
        }
    }
}
