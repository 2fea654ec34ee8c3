/*
 * Grasshopper component that reads a list of wrapped opening setups, unwraps each to its value and
 * passes that list to the openings division strategy of the core library. The new strategy is
 * wrapped as a region strategy and written to the only output. Each solve builds a fresh strategy,
 * and the component keeps no fields between solves.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions.Strategies.Divide.Openings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.GH.Regions.Divide
{
    /// <summary>
    /// Merges a list of opening setups into one openings division strategy.
    /// </summary>
    public class OpeningsStrategy : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public OpeningsStrategy() : base("Openings Strategy", "Openings", "Create an Openings Division Strategy", "RenraNex", "04_Regions") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access delivers every connected setup in one solve rather than running one
            // solve per item.
            pManager.AddParameter(new OpeningSetup_Param(), "Opening Setups", "O", "Opening Setups", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_OpeningSetup> setups = new List<GH_OpeningSetup>();
            // With no setups supplied, no strategy is output at all.
            if (!DA.GetDataList(0, setups))
            {
                return;
            }

            // The setups keep their input order when unwrapped into the strategy's list.
            RenraNex.Regions.Strategies.Divide.Openings.OpeningsStrategy strat = new RenraNex.Regions.Strategies.Divide.Openings.OpeningsStrategy(setups.Select((g) => g.Value).ToList());
            // Wrapping the strategy lets it leave through the region strategy output, so any input
            // taking that parameter can use it.
            DA.SetData(0, new GH_RegionStrategy(strat));
        }
        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("C4FD8B62-BD76-4930-9CB6-12350752F05A");
    }
}
