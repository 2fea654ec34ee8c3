/*
 * Outputs a region strategy that applies standard naming to region members. It has no inputs, so
 * each solve simply wraps a new StandardNaming in a GH_RegionStrategy.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Regions.ModificationStrategies;
using RenraNex.GH.Core.Params;
using System;

namespace RenraNexGH.Regions
{
    public class StandardNamingStrategy_Component : STUDIOLicensedComponent
    {
        public StandardNamingStrategy_Component() : base("Standard Naming Strategy", "NameMembers", "Apply standard naming to region members", "RenraNex", "04_Regions") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.quinary;
        /// <summary>
        /// Nothing is registered here, so the component has no inputs and solves once per run of
        /// the definition.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A new StandardNaming is made on every solve rather than reused.
            DA.SetData(0, new GH_RegionStrategy(new StandardNaming()));
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C8DA31AB-F593-46F2-9938-C5691FF5C91B");
    }
}
