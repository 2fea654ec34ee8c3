/*
 * Holds two structure-reading components. DeconstructStructure_Component unpacks a structure into
 * its name, members, assemblies and connections, wrapping each item in the matching Grasshopper
 * goo type. ExtractStructure_Component takes a structure and a list of member conditions. It asks
 * StructureHelpers.ExtractStructures for sub-structures and returns them as a list. Neither
 * component calls Duplicate on the incoming structure.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures.Utilities;
using STUDIO.GH.Components;
using System;
using System.Linq;
using System.Drawing;  

namespace RenraNexGH.Structures.Main
{
    public class DeconstructStructure_Component : STUDIOLicensedComponent
    {
        public DeconstructStructure_Component() : base("Deconstruct Structure", "DeStruc", "Get components of a structure ", "RenraNex", "05_Structures")
        {
            // Hidden turns off the component's viewport preview by default.
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Constraint-solved Structure", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of the structure", GH_ParamAccess.item);
            pManager.AddParameter(new Member_Param(), "Members", "M", "Members", GH_ParamAccess.list);
            pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();

            // A missing structure input stops the solve, leaving all four outputs empty.
            if (!DA.GetData(0, ref structure)) { return; }

            // Each output index matches its registration order: 0 name, 1 members, 2 assemblies, 3
            // connections. The null-conditional chains send null instead of throwing when the
            // wrapper, its Value or a collection is null.
            DA.SetData(0, structure?.Value?.Name);
            // Members, assemblies and connections are wrapped without calling Duplicate on them.
            DA.SetDataList(1, structure?.Value?.Members?.Select(m => new GH_Member(m)));
            DA.SetDataList(2, structure?.Value?.Assemblies?.Select(a => new GH_Assembly(a)));
            DA.SetDataList(3, structure?.Value?.Connections?.Select(c => new GH_Connection(c)));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("ed1f005e-c949-43aa-a1d6-436a8250f1e5");
    }

    public class ExtractStructure_Component : STUDIOLicensedComponent
    {
        public ExtractStructure_Component() : base("Extract Structures", "Extract", "Extract sub-structures from a structure", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // The generic Condition_Param is closed over Member, so these conditions are tested
            // against members of the structure.
            pManager.AddParameter(new Condition_Param<Member>(), "Member Condition", "C", "Member Condition", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Extracted Structures", "S", "Extracted Structures", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure structure = new GH_Structure();
            var conditions = new System.Collections.Generic.List<GH_Condition<Member>>();

            if (!DA.GetData(0, ref structure)) { return; }
            // Both the structure and at least one condition are required; either missing ends the
            // solve with no output.
            if (!DA.GetDataList(1, conditions)) { return; }

            // Only the Value of each condition wrapper is passed, and each structure returned by
            // the helper becomes one item in the output list.
            var extracted = StructureHelpers.ExtractStructures(structure.Value, conditions.Select(c => c.Value));

            DA.SetDataList(0, extracted.Select(s => new GH_Structure(s)));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies a component by this Guid when saving and loading definitions, so
        /// it must stay fixed once files reference it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3CECBC12-29BB-4171-989D-CC3B3FAA9629");
    }
}
