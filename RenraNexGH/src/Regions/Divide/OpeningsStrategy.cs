/*
 * Combines a list of opening setups, such as those from the Opening Setup component, into one
 * OpeningsStrategy region strategy. The setups are unwrapped in input order and passed to the
 * strategy's constructor. The result is output wrapped as GH_RegionStrategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using RenraNex.Regions.Strategies.Divide.Openings;

// ReSharper disable ArrangeNamespaceBody
namespace RenraNexGH.Regions.Divide
{
    public class OpeningsStrategy : STUDIOLicensedComponent
    {
        /// <inheritdoc />
        public OpeningsStrategy() : base("Openings Strategy", "Openings", "Create an Openings Division Strategy", "RenraNex", "04_Regions")
        {
        }

        #region Overrides of DocumentObject

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        #endregion Overrides of DocumentObject

        #region Overrides of STUDIOComponent

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // With list access, the whole list of setups arrives in a single solve instead of one
            // setup per iteration.
            pManager.AddParameter(new OpeningSetup_Param(), "Opening Setups", "O", "Opening Setups", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        #region Overrides of Component

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            List<GH_OpeningSetup> _setups = new List<GH_OpeningSetup>();

            // The input is not optional; if no list is collected, the solve stops and the output
            // stays empty.
            if (!DA.GetDataList(0, _setups))
            {
                return;
            }

            // The setups keep their input order, and ToList copies the unwrapped values into a new
            // list for the strategy; the values are not checked for null.
            RenraNex.Regions.Strategies.Divide.Openings.OpeningsStrategy strategy = new RenraNex.Regions.Strategies.Divide.Openings.OpeningsStrategy(_setups.Select(g => g.Value).ToList());

            DA.SetData(0, new GH_RegionStrategy(strategy));
        }

        #endregion Overrides of Component

        #endregion Overrides of STUDIOComponent

        #region Implementation of BaseGrasshopperComponent

        /// <inheritdoc />
        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("C4FD8B62-BD76-4930-9CB6-12350752F05A");

        #endregion Implementation of BaseGrasshopperComponent
    }
}
