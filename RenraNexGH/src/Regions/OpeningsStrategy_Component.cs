/*
 * Combines a region recipe and a list of opening setups into an OpeningsStrategy, then outputs it
 * wrapped as a region strategy. Both inputs are required: if either read fails, the solve stops
 * before anything is built. The recipe is wrapped as a Volatile asset, and the setups are
 * unwrapped in input order.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Regions.DivideStrategies.Openings;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions
{
    public class OpeningsStrategy_Component : STUDIOLicensedComponent
    {
        public OpeningsStrategy_Component() : base("Openings Strategy",
                                          "OpeningStrat",
                                          "Create an Openings Division Strategy",
                                          "RenraNex",
                                          "04_Regions")



        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
            pManager.AddParameter(new OpeningSetup_Param(), "Opening Setups", "O", "Opening Setups", GH_ParamAccess.list);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The placeholder GH_Recipe is replaced by GetData on success. On failure the method
            // returns before it is used.
            GH_Recipe recipe = new GH_Recipe();
            List<GH_OpeningSetup> gh_OpeningSetups = new List<GH_OpeningSetup>();

            if (!DA.GetData(0, ref recipe))
                return;

            // An empty setup list also ends the solve, so an OpeningsStrategy is never built
            // without setups.
            if (!DA.GetDataList(1, gh_OpeningSetups))
                return;

            // One strategy takes the whole setup list. The recipe asset holds recipe.Value with
            // AssetSource.Volatile.
            var strategy = new OpeningsStrategy(new Asset<Recipe>(recipe.Value, AssetSource.Volatile), gh_OpeningSetups.Select(g => g.Value).ToList());


            DA.SetData(0, new GH_RegionStrategy(strategy));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("C4FD8B62-BD76-4930-9CB6-12350752F05A");
    }



}
