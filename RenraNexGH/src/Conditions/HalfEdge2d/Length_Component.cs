/*
 * Grasshopper component that builds a halfedge Length condition from an interval and a strict flag
 * and outputs it wrapped in GH_Condition. It follows the same steps as the face Area component;
 * only the condition it builds differs.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Conditions.HalfEdge2d
{
    public class Length_Component : STUDIOLicensedComponent
    {
        public Length_Component() : base("(Halfedge) Length"
                                        , "Length"
                                        , "Condition that tests whether the length of a halfedge is within a given domain."
                                        , "RenraNex"
                                        , "Conditions")
        {
        }

        #region Exposure

        public override GH_Exposure Exposure => GH_Exposure.senary;

        #endregion

        #region Inputs / Outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only a starting value. GetData overwrites it when a domain is
            // connected, and the solve stops otherwise.
            var domain = Interval.Unset;
            var strict = true;

            if (!DA.GetData(0, ref domain)) return;
            // Strict has a registered default of true, so this check fails only when that input
            // has no usable data.
            if (!DA.GetData(1, ref strict)) return;

            // ToStudioDomain converts the Rhino interval into the domain type that the core
            // condition takes.
            var condition = new STUDIO.Core.Conditions.HalfEdge2d.Length(domain.ToStudioDomain(), strict);

            DA.SetData(0, new GH_Condition(condition));
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("{1DFC7838-690D-4A0A-9557-FB8EB9406E54}");
    }
}
