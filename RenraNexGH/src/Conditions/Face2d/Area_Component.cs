/*
 * Grasshopper component that turns a domain interval and a strict flag into a face Area condition
 * and outputs it wrapped in GH_Condition. SolveInstance reads both inputs, converts the Rhino
 * interval to the library's domain type and builds the condition from them. When either input
 * yields no data, the solve returns and nothing is output.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Conditions.Face2d
{
    public class Area_Component : STUDIOLicensedComponent
    {
        public Area_Component() : base("(Face) Area"
                                        , "Area"
                                        , "Condition that checks the area of a face"
                                        , "RenraNex"
                                        , "Conditions")
        {
        }

        #region Exposure

        public override GH_Exposure Exposure => GH_Exposure.octonary;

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
            var domain = Interval.Unset;
            var strict = true;

            // If the domain input has no data, the solve ends here and the output stays empty. The
            // strict input has a registered default of true, so it normally resolves.
            if (!DA.GetData(0, ref domain)) return;
            if (!DA.GetData(1, ref strict)) return;

            var condition = new STUDIO.Core.Conditions.Face2d.Area(domain.ToStudioDomain(), strict);

            DA.SetData(0, new GH_Condition(condition));
        }

        #endregion
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper identifies this component by this GUID in saved definitions, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{8B8DAD58-B531-4F34-8FDD-8F3599ACAD7A}");
    }
}
