/*
 * Grasshopper component that merges a list of members into a copy of a structure. Each incoming
 * member is duplicated and then routed by its Id. Ids already present in the structure are
 * replacements, and all others are additions. Additions are applied first, then replacements, and
 * each batch is followed by a regenerate and assembly assignment. If either batch throws, the
 * component reports an error and outputs null instead of a partly updated structure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNexGH.Structures.Modify
{
    public class AddOrReplaceMembers_Component : STUDIOLicensedComponent
    {
        public AddOrReplaceMembers_Component() : base(
            "Add or Replace Members",
            "AddMem",
            "Add or replace members in a structure",
            "RenraNex",
            "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members to add or replace (must have matching ID to replace)", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var inputStructure = new GH_Structure();
            var inputMembers = new List<GH_Member>();

            if (!DA.GetData(0, ref inputStructure)) return;
            // An unconnected or failed member list stops the solve before any copy is made.
            if (!DA.GetDataList(1, inputMembers)) return;
            Structure newStructure = inputStructure.Value.DuplicateStructure();
            // This is a deferred query. Goo with a null Value is dropped, and each remaining
            // member is duplicated so the input objects are never edited. Because the query reruns
            // at each ToList below, the add list and the replace list each get their own fresh
            // duplicates.
            var newMembers = inputMembers
                .Where(m => m.Value != null)
                .Select(m => m.Value.Duplicate() as Member);

            // Both lists are materialised before any change to the structure. The split therefore
            // reflects the Ids in the copy as received, and members added in the next block are
            // not later treated as replacements.
            var membersToAdd = newMembers
                .Where(m => !newStructure.Members.Contains(m.Id)).ToList();

            var membersToReplace = newMembers
                .Where(m => newStructure.Members.Contains(m.Id)).ToList();

            // When neither list has items, both blocks are skipped and the copy is output
            // unchanged.
            if (membersToAdd.Any())
            {
                try
                {
                    // The order is add, then Regenerate, then assembly assignment, so the
                    // assignment runs on the regenerated structure.
                    newStructure.AddMembers(membersToAdd);
                    newStructure.Regenerate();
                    newStructure.AddMembersToAssemblies(membersToAdd);
                }
                catch
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to add members to structure");
                    // On failure the output is cleared and the solve returns at once, so the
                    // replace block never runs on a partly modified structure.
                    DA.SetData(0, null);
                    return;
                }
            }
            if (membersToReplace.Any())
            {
                try
                {
                    // Members here are matched by Id to the ones they replace, and the same
                    // regenerate-then-assign sequence follows.
                    newStructure.ReplaceMembers(membersToReplace);
                    newStructure.Regenerate();
                    newStructure.AddMembersToAssemblies(membersToReplace);
                }
                catch
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to replace members in structure");
                    DA.SetData(0, null);
                    return;
                }
            }
            DA.SetData(0, new GH_Structure(newStructure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("87FC6BF1-06EB-47B7-863C-2C2DB0A91533");
    }
}
