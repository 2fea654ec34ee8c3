/*
 * Tells a copied structure to prefer the supplied connection types, in list order, for connections
 * that match an optional condition. It then regenerates the copy and outputs it. The structure and
 * the type list are required. A structure input whose value is null is reported as an error and
 * produces no output. The change is applied to the duplicate before Regenerate is called.
 */
using STUDIO.GH.Components;
using RenraNex.Connections;
using RenraNex.ConstructionOperations;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Operations;
using RenraNex.Structures;
using RenraNex.Structures.Changes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class PreferConnectionTypes_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public PreferConnectionTypes_Component_OBSOLETE()
          : base("Prefer Connection Types", "PrefCT", "Try to use the provided connection types for the connections of the provided members", "RenraNex", "05_Structures")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddParameter(new ConnectionType_Param(), "Connection Types", "CT", "Preferred connection types for members, in prioritized order (lower index types will be preferred over higher index).", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", Grasshopper.Kernel.GH_ParamAccess.item);
            // When the condition is unconnected, ghCondition stays the freshly constructed wrapper
            // and its Value is passed to the change as is, with no TrueCondition fallback.
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // initialize input variables
            GH_Structure ghStructure = null;
            List<GH_ConnectionType> ghConnectionTypes = new List<GH_ConnectionType>();
            GH_Condition<RenraNex.Connections.Connection> ghCondition = new GH_Condition<RenraNex.Connections.Connection>();

            // get input data
            if (!DA.GetData(0, ref ghStructure)) { return; }
            // The types keep their input order when unwrapped below, so index 0 is the most
            // preferred type.
            if (!DA.GetDataList(1, ghConnectionTypes)) { return; }
            DA.GetData(2, ref ghCondition);

            // if structure is null, notify user
            if (ghStructure?.Value == null)
            {
                // Returning here prevents the cast and Duplicate call from running on a null
                // structure.
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Structure was null.");
                return;
            }

            // duplicate Structure object so we can modify it in place
            Structure structure = ((Structure)ghStructure.Value).Duplicate();

            // create change
            PreferConnectionTypes change = new PreferConnectionTypes(ghConnectionTypes.Select(ct => ct.Value).ToList(), ghCondition.Value);

            // apply change
            change.Apply(structure);

            // regenerate connections
            structure.Regenerate();

            //send the structure on
            DA.SetData(0, new GH_Structure(structure));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// The GUID ties saved definitions to this component and must not be edited.
        /// </summary>
        public override Guid ComponentGuid => new Guid("82F60A3A-690F-4046-A01E-48BD4B58E029");
    }
}
