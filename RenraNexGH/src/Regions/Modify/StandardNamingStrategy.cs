/*
 * Grasshopper component without inputs that outputs a region strategy wrapping a new
 * StandardNaming, rather than a member modifier like the neighbouring components. It sits in the
 * senary exposure group.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Regions;
using RenraNex.Regions.Strategies.Modify;
using System;

namespace RenraNexGH.Regions.Modify
{
    /// <summary>
    /// Component for creating a RenraNex/StandardNamingStrategy.
    /// </summary>
    public class StandardNamingStrategy : STUDIOLicensedComponent
    {
        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public StandardNamingStrategy() : base("Standard Naming Strategy", "NameMembers", "Apply standard naming to region members", "RenraNex", "04_Regions") { }

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <inheritdoc/>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        /// <inheritdoc/>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 is a RegionStrategy_Param, so its value is consumed wherever a region
            // strategy is expected.
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        /// <inheritdoc/>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The component class is named StandardNamingStrategy, so the created type
            // StandardNaming does not clash with it and needs no qualification.
            GH_RegionStrategy gH_Strategy = new GH_RegionStrategy(new StandardNaming());

            // Sets the single output at index 0.
            DA.SetData(0, gH_Strategy);
        }

        /// <inheritdoc/>
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("C8DA31AB-F593-46F2-9938-C5691FF5C91B");
    }
}
