/*
 * Builds a structure change that adds or replaces members, then adds those same members to
 * assemblies. It reads a list of members from the inputs that follow the base class's own inputs
 * (from InOffset on). Each valid member is duplicated. Both steps are combined into one composite
 * change for the base component to apply.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Obsolete.StructureChanges
{
    public class AddOrReplaceMembers_Component_OBSOLETE: StructureChangeComponent_Legacy_OBSOLETE
    {
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("1ADC1609-67AE-4616-A67F-0DA20C736F9A");

        public AddOrReplaceMembers_Component_OBSOLETE() : base("Add Or Replace Members", "AddReplace", "Add or replace members in a structure", "RenraNex", "05_Structures" )
        {

        }

        protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members to add or replace (must have matching ID to replace)", GH_ParamAccess.list);
        }

        protected override IChange<Structure> GetChange(IGH_DataAccess DA)
        {
            List<GH_Member> members = new List<GH_Member>();

            // Without member data there is no change, and null is returned.
            if (!DA.GetDataList(InOffset, members)) { return null; }

            // Null wrappers and wrappers holding a null Value both become null after Select and
            // are dropped by OfType<Member>. Each remaining member is passed through Duplicate.
            IEnumerable<Member> memMembers = members.Select(m => m?.Value?.Duplicate()).OfType<Member>();

            // The composite lists the add-or-replace step first and the assembly step second. Both
            // receive the same memMembers sequence.
            return new STUDIO.Core.Changes.CompositeChange<Structure>(new IChange<Structure>[] { new AddOrReplaceMembers(memMembers, true), new AddMembersToAssemblies(memMembers) });
        }
    }
}
