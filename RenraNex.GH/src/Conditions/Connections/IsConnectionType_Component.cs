/*
 * Builds a condition that accepts connections of one given connection type. Grasshopper calls
 * SolveInstance for each connection type item that arrives. The type's Id is read out, given to an
 * IsConnectionType condition, and that condition is wrapped in GH_Condition for the single output.
 */
using System;
using Grasshopper.Kernel;
using STUDIO.GH.Utility.Parameters;
using STUDIO.GH.Params;
using STUDIO.GH.Components;
using RenraNex.Conditions.Connections;
using RenraNex.GH.Core.Params;

namespace RenraNex.GH.Conditions.Connections
{
    public class IsConnectionType_Component : STUDIOLicensedComponent
    {
        public IsConnectionType_Component() : base("(Connection) Is Connection Type", "Type", 
            "Condition that checks whether a connection has the given connection type.", "RenraNex", "Conditions") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection Type", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Placeholder that GetData overwrites. If no item arrives, the method returns and this
            // iteration produces no output.
            var type = new GH_ConnectionType();

            // Get the ID data.
            if (!DA.GetData(0, ref type)) return;
            // Only the type's Id is passed on, so the condition depends on the Id and not on the
            // type object itself.
            var Id = type.Value.Id;

            // Create the condition.
            var condition = new IsConnectionType(Id);

            // Set the output data.
            DA.SetData(0, new GH_Condition(condition));
        }
        protected override System.Drawing.Bitmap Icon => Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("857D2EA4-9AC0-4D65-A476-0A10260FB82D");
    }
}
