/*
 * Turns a Rhino curve and a distance into a member-operation IsCloseToCurve condition. Before
 * construction, the curve is converted to the STUDIO curve type by the ToStudioCurve extension.
 * The result is wrapped in an untyped GH_Condition. The distance defaults to 0.001, while the
 * curve has no default and must be supplied.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using RenraNex.Conditions.MemberOperation;
using STUDIO.GH.Params;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.GH.Components;

namespace RenraNex.GH.Conditions.MemberOperation
{
    public class IsCloseToCurve_Component : STUDIOLicensedComponent
    {

        public IsCloseToCurve_Component()
          : base("(Member-Operation) Is Close To Curve", "DToCrv", "Condition that checks whether an operation is less than the given distance to a particular curve",
                "RenraNex", "Conditions")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to check against", GH_ParamAccess.item);
            pManager.AddNumberParameter("Too Close Distance", "D", "Too close distance to end point", GH_ParamAccess.item, 0.001);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            double distance = 0.001;

            // Only the curve read can stop the solve. A failed distance read keeps 0.001.
            if (!DA.GetData(0, ref curve)) return;
            DA.GetData(1, ref distance);

            var stCurve = (curve != null) ? curve.ToStudioCurve() : null;
            // If the conversion yields null, the method returns without output, so the condition
            // is never built with a null curve.
            if (stCurve == null) return;

            IsCloseToCurve cond = new IsCloseToCurve(stCurve, distance);

            DA.SetData(0, new GH_Condition(cond));
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
       
        public override Guid ComponentGuid => new Guid("3ec2f512-a2da-4fd9-a9ff-9a13f26bb2ee");
    }
}
