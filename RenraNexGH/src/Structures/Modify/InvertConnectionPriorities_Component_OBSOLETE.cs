/*
 * Takes a structure and a required connection condition, duplicates the structure, and applies an
 * InvertConnectionPriorities change built from that condition. It then regenerates the copy and
 * outputs it. Regenerate runs only after the change has been applied to the duplicate. The
 * condition input is not marked optional, so the component produces no output until one is
 * connected.
 */
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Drawing;

namespace RenraNexGH.Structures.Modify
{
    public class InvertConnectionPriorities_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public InvertConnectionPriorities_Component_OBSOLETE()
          : base("Invert Connections", "InvCon", "Set connections in a structure to invert member priority", "RenraNex", "05_Structures")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<RenraNex.Connections.Connection> ghCondition = new GH_Condition<RenraNex.Connections.Connection>();

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // No TrueCondition fallback is used here: the wrapper's Value goes directly into the
            // change.
            if (!DA.GetData(1, ref ghCondition)) { return; }

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // create invert connection priorities instance
            InvertConnectionPriorities change = new InvertConnectionPriorities(ghCondition.Value);

            // apply change
            change.Apply(structure);

            // regenerate connections
            structure.Regenerate();

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Saved definitions locate the component by this GUID, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B660A5B9-CA7C-4933-9024-75056EB82009");
    }
}
