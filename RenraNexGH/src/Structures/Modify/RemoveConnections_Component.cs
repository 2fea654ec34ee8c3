/*
 * Grasshopper component that removes from a structure the connections picked out by a connection
 * condition. It then regenerates the structure and outputs it. Both the structure and the
 * condition are required, and no default condition is supplied. The removal runs through
 * StructureHelpers.RemoveConnections on the structure returned by DuplicateStructure.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class RemoveConnections_Component : STUDIOLicensedComponent
    {
        public RemoveConnections_Component() : base(
            "Remove Connections", 
            "RemCon",
            "Remove connections from a structure", 
            "RenraNex", 
            "05_Structures")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // This condition input is not marked optional, unlike the condition on the other
            // connection components.
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<Connection> ghCondition = new GH_Condition<Connection>();
            if (!DA.GetData(0, ref ghStructure)) return;
            // The solve ends early if either input carries no data.
            if (!DA.GetData(1, ref ghCondition)) return;

            var structure = ghStructure.Value.DuplicateStructure();

            // ghCondition.Value is passed as read, with no TrueCondition fallback. The third
            // argument is fixed at false.
            StructureHelpers.RemoveConnections(structure, ghCondition.Value, false);

            // Regenerate runs once, after the removal, so the output comes from the regenerated
            // structure.
            structure.Regenerate();
            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("ECD42006-5763-4155-A57A-21340F74051A");
    }
}
