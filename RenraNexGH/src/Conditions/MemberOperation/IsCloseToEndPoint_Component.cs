/*
 * Creates the member-operation IsCloseToEndPoint condition from a distance and flags for the start
 * and end of the member, and returns it wrapped as an untyped condition. Every input has a
 * registered default and no GetData result is checked, so a condition is output on every solve.
 */
using Grasshopper.Kernel;
using RenraNex.Conditions.MemberOperation;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Conditions;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.MemberOperation
{
    public class IsCloseToEndPoint_Component : STUDIOLicensedComponent
    {
        public IsCloseToEndPoint_Component()
          : base("(Member-Operation) Is Close To End Point", "DToEnd", "Condition that checks whether an operation is less than the given distance to an end point of the member.", "RenraNex", "Conditions")
        { }

        /// <summary>
        /// Tertiary places this component in the third toolbar section, together with the other
        /// member-operation and member conditions.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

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
            // The defaults 5.0, true and true mirror the registered ones and stay in place for any
            // input that yields no data, since GetData then leaves the local untouched.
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
        public override Guid ComponentGuid => new Guid("7A7EC615-4483-4604-A34B-277EBBAFC9F6");
    }
}
