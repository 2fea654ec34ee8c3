/*
 * Builds an IsCloseToEndPoint condition for member-connection pairs from a distance and two flags
 * that choose which member ends are tested, and outputs it as an untyped condition. No GetData
 * result is checked, so SolveInstance reaches SetData on every solve and outputs a condition even
 * with nothing connected.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberConnection;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberConnection
{
    public class IsCloseToEndPoint_Component : STUDIOLicensedComponent
    {
        public IsCloseToEndPoint_Component()
          : base("(Member-Connection) Is Close To End Point", "DToEnd", "Condition that checks whether a connection is less than the given distance to an end point of the member.", "RenraNex", "Conditions")
        { }

        /// <summary>
        /// Quinary places this component in the fifth section of the toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to end point", GH_ParamAccess.item, 5.0);
            pManager.AddBooleanParameter("Consider Start", "S", "Consider start point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Consider End", "E", "Consider end point", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These locals repeat the registered defaults of 5.0, true and true; a GetData call
            // that finds no data leaves its local unchanged, so in that case these values are what
            // the condition receives.
            var too_close_distance = 5.0;
            var consider_start = true;
            var consider_end = true;

            DA.GetData(0, ref too_close_distance);
            DA.GetData(1, ref consider_start);
            DA.GetData(2, ref consider_end);

            var condition = new IsCloseToEndPoint(too_close_distance, consider_start, consider_end);

            DA.SetData(0, new GH_Condition(condition));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("14E445D6-CC96-4C67-90E6-5456EC419E5C");
    }
}
