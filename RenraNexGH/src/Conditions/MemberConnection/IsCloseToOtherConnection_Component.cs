/*
 * Builds an IsCloseToOtherConnection condition from a distance and an optional connection
 * condition that filters which other connections are considered, then outputs it as an untyped
 * condition. Only the distance has a registered default. The filter input is optional and, when
 * left empty, is replaced by a TrueCondition before the condition is constructed.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberConnection
{
    public class IsCloseToOtherConnection_Component : STUDIOLicensedComponent
    {
        public IsCloseToOtherConnection_Component()
          : base("(Member-Connection) Is Close To Other Connection", "DToCon", "Condition that checks whether a connection is less than the given distance to another connection on the member.", "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to other operation", GH_ParamAccess.item, 5.0);
            pManager.AddParameter(new Condition_Param<RenraNex.Connections.Connection>(), "Operation Filter", "O", "Optional condition to filter considered operations", GH_ParamAccess.item);
            // Marking index 1 optional lets the component solve without a filter instead of
            // reporting a missing input.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var too_close_distance = 5.0;
            // This fresh wrapper is what remains when the optional filter is empty, which is why
            // the next step must handle a null Value.
            var connection_condition = new GH_Condition<RenraNex.Connections.Connection>();

            DA.GetData(0, ref too_close_distance);
            DA.GetData(1, ref connection_condition);

            // The null-conditional and coalescing operators cover both a null wrapper and a
            // wrapper whose Value is null, substituting a TrueCondition so
            // IsCloseToOtherConnection never receives a null filter.
            var con_condition = connection_condition?.Value ?? new TrueCondition<RenraNex.Connections.Connection>();

            var condition = new IsCloseToOtherConnection(too_close_distance, con_condition);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("86837EE8-DF06-4831-9460-337022B105E3");
    }
}
