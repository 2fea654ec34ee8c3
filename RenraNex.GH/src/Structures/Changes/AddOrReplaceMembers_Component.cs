/*
 * Turns a list of members and a flag into a change on a structure. GetChange reads the inputs by
 * the names registered in RegisterChangeInputParams, so a renamed input must be renamed in both
 * places. It passes each member through Duplicate and drops nulls. It returns null when input
 * errors exist or no member is left. Otherwise it returns an add-or-replace change, followed by a
 * change that puts the same members into assemblies.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Components.Keyed;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Components.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Structures.Changes
{
    public class AddOrReplaceMembers_Component : StructureChangeComponent
    {
        protected override Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("98cffdf5-1afe-45c7-bd40-d75273d4b53a");

        public AddOrReplaceMembers_Component()
            : base(
                  "Add Or Replace Members",
                  "AddMem",
                  "Add or replace members in a structure",
                  "RenraNex",
                  "05_Structures"
            ) { }

        protected override void RegisterChangeInputParams(ParamRegistry registry)
        {
            // Optional, so GetChange must cope with a missing list, which OrEmpty turns into an
            // empty sequence.
            registry
                .AddMember("Members", "M", "Members to add or replace (must have matching ID to replace)")
                .Optional()
                .AsList();

            registry.AddBoolean("Create Connections", "C", "Controls whether to create connections for added members").Optional();
        }

        protected override IChange<Structure> GetChange(ParamAccess access)
        {
            // Null entries stay null after `m?.Duplicate()`, and OfType<Member> drops them, so a
            // list of only nulls counts as empty below.
            var members = access.MemberList("Members")
                .OrEmpty()
                .Select(m => m?.Duplicate())
                .OfType<Member>();

            // When the flag is not supplied, connections are created.
            var createConnections = access.Boolean("Create Connections").Or(true);
            if (access.HasErrors) return null;

            // `members` is a deferred query, so Any and each change that enumerates it run the
            // Duplicate calls again.
            if (!members.Any()) return null;
            // And joins the two changes. Both receive the same query, so assembly membership is
            // set for exactly the members that were added or replaced.
            return new AddOrReplaceMembers(members, createConnections)
                .And(new AddMembersToAssemblies(members));
        }
    }
}
