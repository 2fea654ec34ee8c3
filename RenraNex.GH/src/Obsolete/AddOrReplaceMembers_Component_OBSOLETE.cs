/*
 * Hidden component that merges incoming members into a copy of a structure. Members whose Id
 * already exists in the copy are replaced and the rest are added. Each group is applied to the
 * copy, the structure is regenerated, and the same members are then registered with assemblies.
 * Adds run before replacements, and a failure in either step outputs null and stops.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Operations;
using RenraNex.Structures;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using RenraNex.Conditions.MemberOperation;
using Grasshopper.Kernel.Types;
using RenraNex.Changes.Members;
using RenraNex.Projects;
using STUDIO.Core.Changes.Abstractions;
using RenraNex.Changes.Structures;
using STUDIO.Core.Changes;
using RenraNex.Changes.Structures.Proxies;
namespace RenraNex.GH.Obsolete;

public class AddOrReplaceMembers_Component_OBSOLETE : STUDIOLicensedComponent
{
    public AddOrReplaceMembers_Component_OBSOLETE() : base("Add or Replace Members", "AddMem", "Add or replace members in a structure", "RenraNex", "05_Structures") { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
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
        GH_Structure structureRef = new GH_Structure();
        List<GH_Member> memberRefs = new List<GH_Member>();
        
        if (!DA.GetData(0, ref structureRef)) return;
        if (!DA.GetDataList(1, memberRefs)) return;

        Structure newStructure = structureRef.Value.Duplicate();

        // Null member values are skipped. The query is lazy, so each ToList below runs it again,
        // and the two lists hold separate duplicates of the inputs.
        var incomingMembers = memberRefs
            .Where(m => m.Value != null)
            .Select(m => m.Value.Duplicate());

        // Both lists are built before any change is made, so a member added in the first step is
        // not also treated as a replacement. An input whose Id is not yet in the structure goes to
        // the add list.
        var membersToAdd = incomingMembers
            .Where(m => !newStructure.Members.Contains(m.Id))
            .ToList();

        var membersToReplace = incomingMembers
            .Where(m => newStructure.Members.Contains(m.Id))
            .ToList();

        if (membersToAdd.Any())
        {
            try
            {
                AddMembers.Execute(newStructure, membersToAdd);

                // Regenerate sits between the structural change and AddMembersToAssemblies, so the
                // assembly step works on the regenerated structure.
                newStructure.Regenerate();

                AddMembersToAssemblies.Execute(newStructure, membersToAdd);
            }
            catch
            {
                // Any exception in the add step ends the solve with a null output and an error,
                // and the replace step is never reached.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to add members to structure");
                DA.SetData(0, null);
                return;
            }
        }

        if (membersToReplace.Any())
        {
            try
            {
                ReplaceMembers.Execute(newStructure, membersToReplace);

                newStructure.Regenerate();

                AddMembersToAssemblies.Execute(newStructure, membersToReplace);
            }
            catch
            {
                // Replacement failures are handled the same way, and members added earlier in this
                // solve are lost with the copy because it is never output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to replace members in structure");
                DA.SetData(0, null);
                return;
            }
        }

        DA.SetData(0, new GH_Structure(newStructure));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    public override Guid ComponentGuid => new Guid("87FC6BF1-06EB-47B7-863C-2C2DB0A91533");
}
