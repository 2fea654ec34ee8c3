/*
 * Copies a structure, steers chosen members toward a prioritized list of connection types, and
 * then solves the copy. The structure and the connection types are required; the member ID list is
 * optional and is filled with every member's ID when empty. StructureHelpers.PreferConnectionTypes
 * gets the copy, the IDs and the type IDs in input order, then Solve is called on the copy and the
 * result is output. The input structure itself is never modified.
 */
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures
{
    public class PreferConnectionTypes_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public PreferConnectionTypes_Component() 
        : base("Prefer Connection Types", "PrefCT", "Try to use the provided connection types for the connections of the provided members", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "Member IDs", "MI", "Optional IDs of members to be included. If ommitted, all assembly members will be included.", GH_ParamAccess.list);
            pManager[1].Optional = true;
            // The order of this list carries meaning: index 0 is the most preferred type.
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = null;
            System.Collections.Generic.List<Guid> memberIds = new System.Collections.Generic.List<Guid>();
            System.Collections.Generic.List<GH_ConnectionType> geometricConnectionTypes = new System.Collections.Generic.List<GH_ConnectionType>();

            if (!DA.GetData(0, ref structure))
            {
                return;
            }
            // An empty input leaves the list empty, and every member is then included below.
            DA.GetDataList(1, memberIds);
            // Unlike the member IDs, the connection types are required, and the solve stops
            // without output when none are read.
            if (!DA.GetDataList(2, geometricConnectionTypes))
            {
                return;
            }
            // A wrapper that was read but holds no structure gets an error message instead of a
            // later null dereference.
            if (structure == null || structure.Value == null)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Structure was null.");
                return;
            }

            // All later changes go to this duplicate, which is also what gets output.
            Structure duplicateStructure = structure.Value.DuplicateStructure();
            if (memberIds.Count == 0)
            {
                // The IDs come from the duplicate, so they match the objects that
                // PreferConnectionTypes will change.
                memberIds.AddRange(duplicateStructure.Members.Select(m => m.Id));
            }
            // Mapping each type to its Id keeps the input order, so the priority ranking survives
            // the conversion.
            StructureHelpers.PreferConnectionTypes(duplicateStructure, memberIds, geometricConnectionTypes.Select(ct => ct.Value.Id));

            // The solve is seeded from the first member ID.
            duplicateStructure.Solve(memberIds.First());

            GH_Structure output = new GH_Structure(duplicateStructure);
            DA.SetData(0, output);
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("82F60A3A-690F-4046-A01E-48BD4B58E029");
    }
}
