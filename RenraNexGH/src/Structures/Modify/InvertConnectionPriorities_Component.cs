/*
 * Grasshopper component that inverts member priority on selected connections in a copy of a
 * structure. A connection condition chooses which connections are affected.
 * InvertConnectionPriorities.Execute changes them, and then the copy is regenerated before it is
 * output.
 */
using System;
using System.Drawing;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;

namespace RenraNexGH.Structures.Modify
{
    public class InvertConnectionPriorities_Component : STUDIOLicensedComponent
    {
        public InvertConnectionPriorities_Component() : base(
            "Invert Connections",
            "InvCon",
            "Set connections in a structure to invert member priority",
            "RenraNex",
            "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var structureGoo = new GH_Structure();
            var connectionConditionGoo = new GH_Condition<Connection>();
            if (!DA.GetData(0, ref structureGoo)) return;
            // The condition input is required; without it the solve stops, so no connections are
            // ever inverted by default.
            if (!DA.GetData(1, ref connectionConditionGoo)) return;

            var newStructure = structureGoo.Value.DuplicateStructure();
            // Execute edits the duplicate only, so the upstream structure keeps its original
            // priorities.
            InvertConnectionPriorities.Execute(newStructure, connectionConditionGoo.Value);
            // Regenerate runs after the inversion, so the output is rebuilt from the new
            // priorities rather than the old ones.
            newStructure.Regenerate();

            DA.SetData(0, new GH_Structure(newStructure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        /// <summary>
        /// Grasshopper matches saved definitions to this component by this GUID, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B660A5B9-CA7C-4933-9024-75056EB82009");
    }
}
