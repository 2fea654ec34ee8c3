/*
 * Hidden Grasshopper component that applies a ToggleInvertPriority change to a duplicate of a
 * structure through a ConnectionsProxy, with the change limited by a connection condition through
 * When. After the proxy is applied, the structure is regenerated and output. Both inputs are
 * required, and without either one the component returns with no output.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Changes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class InvertConnectionPriorities_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public InvertConnectionPriorities_Component_OBSOLETE()
          : base("Invert Connections", "InvCon",
              "Set connections in a structure to invert member priority",
              "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
            // Unlike the condition input of ModifyConnections_Component_OBSOLETE, this one is not
            // marked optional, so a condition must be connected before anything is produced.
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();
            GH_Condition<RenraNex.Connections.Connection> ghCondition = new GH_Condition<RenraNex.Connections.Connection>();

            if (!DA.GetData(0, ref ghStructure)) { return; }
            if (!DA.GetData(1, ref ghCondition)) { return; }

            var structure = ghStructure.Value.Duplicate();
            // When ties the toggle change to ghCondition.Value, and the ConnectionsProxy built
            // from it runs that conditioned change when Apply is called on the duplicate.
            new ConnectionsProxy(
                new RenraNex.Changes.Structures.ToggleInvertPriority().When(ghCondition.Value)
            ).Apply(structure);
            // Regenerate runs after the connection change and before output;
            // ModifyConnections_Component_OBSOLETE uses the same Apply-then-Regenerate order.
            structure.Regenerate();

            DA.SetData(0, new GH_Structure(structure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B660A5B9-CA7C-4933-9024-75056EB82009");
    }
}
