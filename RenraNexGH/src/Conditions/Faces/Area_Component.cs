/*
 * Grasshopper component that turns a numeric interval and a strictness flag into an Area condition
 * for faces and outputs it wrapped in a GH_Condition. Inputs are read in registration order in
 * SolveInstance, converted to the core library's domain type, handed to the Area constructor, and
 * the result is written to the single output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Conditions.PSub.Faces;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;

namespace RenraNexGH.Conditions.Faces
{
    /// <summary>
    /// Create Area condition
    /// </summary>
    public class Area_Component : STUDIOLicensedComponent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Area_Component() : base("(Face) Area", "Area", "Condition that checks the area of a face", "RenraNex", "Conditions") { }

        /// <summary>
        /// Exposure for ribbon
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.octonary;

        /// <summary>
        /// Register Input Params
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The Domain input has no default value, so an unconnected input makes GetData fail
            // and SolveInstance exits without producing a condition.
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            // Defaults to true, so the Strict flag normally has data even when nothing is
            // connected.
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// register output params
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solve instance
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Interval.Unset is only a placeholder that GetData overwrites. If the read fails, the
            // method returns before the value is ever used.
            Interval areaDomain = Interval.Unset;
            bool strictDomain = true;

            // Returning here leaves output 0 empty for this solve iteration rather than building a
            // condition from an unset interval.
            if (!DA.GetData<Interval>(0, ref areaDomain)) return;
            if (!DA.GetData<bool>(1, ref strictDomain)) return;
            // ToStudioDomain converts the Rhino interval into the core library's domain type. For
            // example, a Domain of 10 to 20 with Strict true becomes Area(domain 10..20, true),
            // and that condition is then wrapped for output.
            var cond = new Area(areaDomain.ToStudioDomain(), strictDomain);
            DA.SetData(0, new GH_Condition(cond));
        }

        /// <summary>
        /// Component Icon
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Component Guid
        /// </summary>
        public override Guid ComponentGuid => new Guid("8B8DAD58-B531-4F34-8FDD-8F3599ACAD7A");
    }
}
