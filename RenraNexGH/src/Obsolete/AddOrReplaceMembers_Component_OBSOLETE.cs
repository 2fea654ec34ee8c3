/*
 * Adds new members to a copy of the input structure and replaces existing ones, and outputs the
 * copy, leaving the input structure unchanged. Incoming non-null members are duplicated and split
 * by whether their Id is already in the copied structure. Each group goes through the same steps:
 * apply the change, regenerate the structure, then assign the members to assemblies. Members are
 * added before any are replaced, and if either step throws, the output is set to null and the rest
 * is skipped.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using STUDIO.Core.Information.Variables;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.Characteristics.Orientations;
using RenraNex.Characteristics.Orientations.Members;
using RenraNex.Comparers.Members;
using RenraNex.Connections;
using RenraNex.Delete.Executers;
using RenraNex.Drawing;
using RenraNex.Drawing.Connections;
using RenraNex.Drawing.Connections.Locators;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud;
using RenraNex.Stud.Functions.Ops;
using RenraNex.Stud.Functions.Ops.Custom;
using RenraNex.Stud.Functions.OpSeriesPostProcessors;
using RenraNex.Stud.Functions.OpSeriesPreProcessors;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using RenraNex.Structures.From;
using RenraNex.Structures.Removed;
using RenraNex.Themes;
using RenraNexGH.ConnectionTypes;
using RenraNex.GH.Core.Params;
using RenraNex.Stud.Functions.PartGenerators.Abstract;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Obsolete
{
    public class AddOrReplaceMembers_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public AddOrReplaceMembers_Component_OBSOLETE() : base("Add or Replace Members", "AddMem",
            "Add or replace members in a structure", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // Members match for replacement only by Id, so a member whose Id is not already in the
            // structure is added, not replaced.
            pManager.AddParameter(new Member_Param(), "Members", "M",
                "Members to add or replace (must have matching ID to replace)", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var structureIn = new GH_Structure();
            var membersIn = new List<GH_Member>();
            // Both inputs are required, so the solve stops without setting the output if either is
            // missing.
            if (!DA.GetData(0, ref structureIn)) return;
            if (!DA.GetDataList(1, membersIn)) return;

            // All changes are made to this duplicate, so the upstream structure is never modified.
            var newStructure = structureIn.Value.Duplicate();

            // Null entries are dropped. The query is lazy, so each ToList below duplicates the
            // members again, giving each list its own copies.
            var newMembers = membersIn.Where(m => m.Value != null).Select(m => m.Value.Duplicate());

            // Both lists are built before any change is applied, so every member is sorted against
            // the structure as it arrived, not as it looks after the additions.
            var addMembers = newMembers.Where(m => !newStructure.Members.Contains(m.Id)).ToList();
            var replaceMembers = newMembers.Where(m =>  newStructure.Members.Contains(m.Id)).ToList();

            if (addMembers.Any())
            {
                try
                {
                    // The structure is regenerated between adding members and assigning them to
                    // assemblies, so the assignment sees the new members.
                    RenraNex.Structures.Changes.AddMembers.Execute(newStructure, addMembers);
                    newStructure.Regenerate();
                    RenraNex.Structures.Changes.AddMembersToAssemblies.Execute(newStructure, addMembers);
                }
                catch
                {
                    // Setting the output to null here means a partly changed structure is never
                    // passed on.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to add members to structure");
                    DA.SetData(0, null);
                    return;
                }
            }

            if (replaceMembers.Any())
            {
                try
                {
                    // This block runs only after any additions have succeeded, and it follows the
                    // same regenerate-then-assign order.
                    RenraNex.Structures.Changes.ReplaceMembers.Execute(newStructure, replaceMembers);
                    newStructure.Regenerate();
                    RenraNex.Structures.Changes.AddMembersToAssemblies.Execute(newStructure, replaceMembers);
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
