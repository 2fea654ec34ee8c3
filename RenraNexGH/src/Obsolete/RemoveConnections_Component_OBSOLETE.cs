/*
 * Removes the connections that match a condition from a copy of the input structure, then
 * regenerates the copy and outputs it. Both the structure and the condition are required, and
 * either one missing ends the solve with no output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Obsolete
{
    public class RemoveConnections_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public RemoveConnections_Component_OBSOLETE() : base("Remove Connections", "RemCon", "Remove connections from a structure", "RenraNex", "05_Structures") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden | GH_Exposure.obscure;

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
            // This initial goo is replaced when GetData succeeds. When GetData fails, the method
            // returns before the goo is used.
            GH_Structure? structGoo = new GH_Structure();
            GH_Condition<Connection> conditionCom = new GH_Condition<Connection>();

            if (!DA.GetData(0, ref structGoo)) return;
            // Unlike ModifyConnections, the condition here is required and has no TrueCondition
            // fallback.
            if (!DA.GetData(1, ref conditionCom)) return;

            Structure? structure = structGoo.Value.Duplicate();
            // The condition's Value is passed to RemoveConnections as it is, and the removal acts
            // only on the duplicate.
            new RemoveConnections(conditionCom?.Value).Apply(structure);
            // Regenerate runs after the removal, so it works on the structure without the removed
            // connections.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("ECD42006-5763-4155-A57A-21340F74051A");
    }
}
