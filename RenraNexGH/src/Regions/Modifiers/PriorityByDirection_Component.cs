using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions.Modifiers;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Regions.Modifiers
{
    /// <summary>
    /// Builds a PriorityByDirection modifier that maps each member's axis alignment with a primary
    /// direction onto a priority range.
    /// </summary>
    public class PriorityByDirection_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.septenary;


        public PriorityByDirection_Component()
          : base("[MOD] Priority By Direction", "DirPrior", "Set member priority based on its axis direction", 
                "RenraNex", "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The direction is read relative to the region plane, so the default Y axis means the
            // plane's Y, not world Y.
            pManager.AddVectorParameter("Primary Direction", "D", "Primary direction, relative to region plane.", GH_ParamAccess.item, Rhino.Geometry.Vector3d.YAxis);
            pManager.AddIntervalParameter("Priority Range", "R", "Range of priority values to apply", GH_ParamAccess.item, new Rhino.Geometry.Interval(0, 10));
            // With Absolute true, axes pointing opposite the primary direction rank the same as
            // aligned ones, since the sign of the dot product is dropped.
            pManager.AddBooleanParameter("Absolute", "A", "Priority is calculated based on axis dot product with primary direction. This property controls whether the absolute or real value of the dot product should be used.", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionMemberModifier_Param(), "Modifier", "M", "Modifier", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var primaryDir = Rhino.Geometry.Vector3d.Unset;
            var spectrum = new Rhino.Geometry.Interval(0, 10);
            bool absolute = true;

            // All three inputs have defaults, so these only return early when an input is wired
            // but delivers no usable data.
            if (!DA.GetData(0, ref primaryDir)) return;
            if (!DA.GetData(1, ref spectrum)) return;
            if (!DA.GetData(2, ref absolute)) return;

            // Rhino vector and interval are converted to the library's own types before building
            // the modifier.
            var modifier = new PriorityByDirection(primaryDir.ToStudioVector3d(), spectrum.ToStudioDomain(), absolute);
            DA.SetData(0, new GH_RegionMemberModifier(modifier));
        }


        /// <summary>
        /// Gets an icon for this component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;


        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("F3FF4D32-98F1-4502-9A8B-88C46D822BC9");
    }
}
