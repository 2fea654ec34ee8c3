/*
 * Builds a structure change that adds or replaces members in a structure and then adds those same
 * members to assemblies. It reads a list of wrapped members, copies each one, drops null entries,
 * and returns both steps as one composite change for the base component to apply.
 */
using Grasshopper.Kernel;
using RenraNex.Commands;
using RenraNex.Extensions;
using RenraNex.GH.Core.Components.Changes;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures.Changes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Changes
{
    public class AddOrReplaceMembers_Component : StructureChangeComponent
    {
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        public override Guid ComponentGuid => new Guid("1ADC1609-67AE-4616-A67F-0DA20C736F9A");
        public AddOrReplaceMembers_Component() : base("Add Or Replace Members", "AddReplace", "Add or replace members in a structure", "RenraNex", "05_Structures") { }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members to add or replace (must have matching ID to replace)", GH_ParamAccess.list);
        }

        protected override IChange<RenraNex.Structures.Structure>? GetChange(IGH_DataAccess DA)
        {
            List<GH_Member> inMembers = new List<GH_Member>();

            // If the member list cannot be read, null is returned and this component yields no
            // change.
            if (!DA.GetDataList(InOffset, inMembers)) return null;

            // Each member is copied so the change never edits the objects that came in.
            // OfType<Member> drops entries whose wrapper or value was null. The query is deferred,
            // so each change that enumerates it runs Duplicate again and gets its own copies.
            var members = inMembers.Select(m => m?.Value?.Duplicate()).OfType<Member>();

            // The order matters: members are added or replaced first, then assigned to assemblies.
            return new CompositeChange<RenraNex.Structures.Structure>(new IChange<RenraNex.Structures.Structure>[]
            {
                new AddOrReplaceMembers(members),
                new AddMembersToAssemblies(members)
            });
        }
    }
}
