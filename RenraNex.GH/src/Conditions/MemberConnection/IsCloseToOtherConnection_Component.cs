/*
 * Creates an IsCloseToOtherConnection condition from a distance and an optional connection-typed
 * filter that limits which other connections are considered. The distance defaults to 5.0, and the
 * filter input may be left empty. SolveInstance substitutes a TrueCondition when no filter value
 * is available. It then wraps the built condition in an untyped GH_Condition for output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberConnection;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Params;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberConnection
{
    public class IsCloseToOtherConnection_Component : STUDIOLicensedComponent
    {

        public IsCloseToOtherConnection_Component()
          : base("(Member-Connection) Is Close To Other Connection", "DToCon", "Condition that checks whether a connection is less than the given distance to another connection on the member.",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to other operation", GH_ParamAccess.item, 5.0);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Operation Filter", "O", "Optional condition to filter considered operations", GH_ParamAccess.item);
            // Marking the filter optional lets the component solve without it. Otherwise
            // Grasshopper would report a missing input and skip the solve.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double distance = 5.0;
            GH_Condition<RenraNex.Connections.Connection> operationFilter = new GH_Condition<RenraNex.Connections.Connection>();

            DA.GetData(0, ref distance);
            DA.GetData(1, ref operationFilter);

            // When the filter input is empty, GetData leaves the placeholder wrapper in place. If
            // its Value is null, the ?? supplies a TrueCondition, so the constructor always
            // receives a non-null filter.
            ICondition<RenraNex.Connections.Connection> filter = operationFilter?.Value ?? new TrueCondition<RenraNex.Connections.Connection>();


            IsCloseToOtherConnection cond = new IsCloseToOtherConnection(distance, filter);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("86837EE8-DF06-4831-9460-337022B105E3");
    }
}
