/*
 * Builds a halfedge length condition from a Grasshopper interval and a strictness flag, and emits
 * it wrapped in a GH_Condition. The component only configures the condition; the length test
 * itself runs wherever the condition is later used.
 */
namespace RenraNexGH.Conditions.HalfEdge2d
{
    using System;
    using STUDIO.GH.Components;
    using Grasshopper.Kernel;
    using Params;
    using Rhino.Geometry;
    using STUDIO.RhinoCommon.Extensions;

    public class HasLength_Component : STUDIOLicensedComponent
    {
        public HasLength_Component()
          : base("(Halfedge) Has Length", "Length", "Condition that tests whether the length of a halfedge is within a given domain.", "RenraNex", "Conditions")
        { }

        /// <summary>
        /// Senary puts the component in the sixth group of its panel.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.senary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter("Domain", "D", "Acceptable length domain", GH_ParamAccess.item);
            // Defaults to true, so an unconnected input still lets the solve go ahead with strict
            // inclusion.
            pManager.AddBooleanParameter("Strict", "S", "Strict domain inclusion", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Format output objects
            pManager.AddParameter(new Condition_Param(), "Condition", "C", "Condition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Define inputs
            Interval domain = Interval.Unset;
            bool strict = true;

            // Both inputs must yield data. If either read fails, the solve returns and no output
            // is set.
            if (!DA.GetData(0, ref domain)) return;
            if (!DA.GetData(1, ref strict)) return;

            // ToSFDomain converts the Rhino Interval into the domain value that the core HasLength
            // constructor takes, and strict is passed along unchanged.
            var condition = new STUDIO.Core.Conditions.HalfEdge2d.HasLength(domain.ToSFDomain(), strict);

            // Data management
            var ghCondition = new GH_Condition(condition);
            DA.SetData(0, ghCondition);
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGH_Resources.RenraNex_Red;

        // Each component must have a unique Guid to identify it. 
        // It is vital this Guid doesn't change otherwise old ghx files 
        // that use the old ID will partially fail during loading.
        public override Guid ComponentGuid => new Guid("1DFC7838-690D-4A0A-9557-FB8EB9406E54");
    }
}
