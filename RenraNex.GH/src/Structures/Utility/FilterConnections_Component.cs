/*
 * Grasshopper component that returns the connections of a structure that satisfy a connection
 * condition. It calls the condition's Check on each connection in the order the structure
 * enumerates them and wraps the ones that pass. Unlike the other components here, it derives
 * directly from GH_Component.
 */
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using System.Linq;


namespace RenraNex.GH.Structures.Utility
{
    public class FilterConnections_Component : GH_Component
    {
        public FilterConnections_Component()
            : base("Filter Connections", "Filter", "Filter connections in a structure",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure to get object from", GH_ParamAccess.item);
            pManager.AddParameter(new Condition_Param<Connection>(), "Connection Condition", "C", "Connection Condition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Connection_Param(), "Connections", "C", "Connections", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure ghStructure = new GH_Structure();

            GH_Condition<Connection> ghCondition = new GH_Condition<Connection>();

            // Both inputs are required; a missing structure or condition ends the solve with no
            // output set.
            if (!DA.GetData(0, ref ghStructure)) { return; }
            if (!DA.GetData(1, ref ghCondition)) { return; }

            // The same condition instance is reused for every connection checked below.
            var condition = ghCondition.Value;

            // ToList evaluates the filter immediately, so Check runs once per connection before
            // any output is written. When no connection passes, an empty list is output.
            var filtered =
                ghStructure.Value.Connections.Where(m => condition.Check(m)).ToList();

            DA.SetDataList(0, filtered.Select(c => new GH_Connection(c)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("7A4CEC99-E754-4FFB-8128-B1457DD1FCBA");
    }
}
