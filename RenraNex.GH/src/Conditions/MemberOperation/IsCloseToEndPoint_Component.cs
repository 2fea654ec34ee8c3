/*
 * Builds the member-operation version of IsCloseToEndPoint from a distance and two flags that
 * choose whether the start and the end of the member are checked. Every input has a default, so
 * with nothing connected the emitted condition uses 5.0 and considers both ends. The condition
 * leaves as an untyped GH_Condition.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberOperation;
using STUDIO.GH.Params;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberOperation
{
    public class IsCloseToEndPoint_Component : STUDIOLicensedComponent
    {

        public IsCloseToEndPoint_Component()
          : base("(Member-Operation) Is Close To End Point", "DToEnd", "Condition that checks whether an operation is less than the given distance to an end point of the member.",
                "RenraNex", "Conditions")
        { }

        /// <summary>
        /// Tertiary exposure groups this component with the other member-operation components in
        /// the Conditions panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Too Close Distance", "D", "Too Close distance to end point", GH_ParamAccess.item, 5.0);
            pManager.AddBooleanParameter("Consider Start", "S", "Consider start point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Consider End", "E", "Consider end point", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double distance = 5.0;
            bool cStart = true;
            bool cEnd = true;

            // The read results are ignored. Each local starts with the same default that its
            // parameter registers, so a failed read still yields a usable condition.
            DA.GetData(0, ref distance);
            DA.GetData(1, ref cStart);
            DA.GetData(2, ref cEnd);

            IsCloseToEndPoint cond = new IsCloseToEndPoint(distance, cStart, cEnd);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("7A7EC615-4483-4604-A34B-277EBBAFC9F6");
    }
}
