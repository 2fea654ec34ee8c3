/*
 * A Grasshopper component with no inputs. Each time it solves, it outputs a StandardNaming region
 * strategy, wrapped in GH_RegionStrategy goo, on its single Strategy output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Modify;
using System;
using System.Drawing;

namespace RenraNex.GH.Regions.Modify
{
    public class StandardNamingStrategy : STUDIOLicensedComponent
    {
        public StandardNamingStrategy() : base("Standard Naming Strategy", "NameMembers", "Apply standard naming to region members", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        /// <summary>
        /// No inputs are registered, so the strategy carries no settings from the canvas.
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
            // Index 0 is the Strategy output registered above. A new StandardNaming object is
            // built on every solve.
            DA.SetData(0, new GH_RegionStrategy(new StandardNaming()));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C8DA31AB-F593-46F2-9938-C5691FF5C91B");
    }
}
