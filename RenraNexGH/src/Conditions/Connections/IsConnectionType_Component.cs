/*
 * Builds an IsConnectionType condition from a connection type input and outputs it as an untyped
 * condition.
 */
using System;

using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Conditions.Connections;
using STUDIO.GH.Components;

namespace RenraNexGH.Conditions.Connections
{
    public class IsConnectionType_Component : STUDIOLicensedComponent
    {
        public IsConnectionType_Component()
          : base("(Connection) Is Connection Type", "Type",
              "Condition that checks whether a connection has the given connection type.",
              "RenraNex", "Conditions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new ConnectionType_Param(), "Connection Type", "CT", "Connection Type", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var ghGoo = new GH_ConnectionType();
            // Without a connection type, no output is set.
            if (!DA.GetData(0, ref ghGoo))
                return;

            // Only the connection type's Id is passed, so the condition refers to the type by
            // identifier rather than holding the connection type object.
            var cond = new IsConnectionType(ghGoo.Value.Id);
            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => global::RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("857D2EA4-9AC0-4D65-A476-0A10260FB82D");
    }
}
