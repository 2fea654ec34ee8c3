/*
 * Reverses Create Recipe by reading a Recipe and outputting its strategies as a list, each wrapped
 * as GH_RegionStrategy. The recipe's name and length units are not output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Regions.Main
{
    public class DeconstructRecipe : STUDIOLicensedComponent
    {
        public DeconstructRecipe() : base("Deconstruct Recipe", "DeRecipe", "Deconstruct Recipe","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategies", "S", "Region Strategies", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Recipe ghRecipe = new GH_Recipe();

            // Without a recipe, the solve stops and the output stays empty.
            if (!DA.GetData(0, ref ghRecipe)) return;

            var recipe = ghRecipe.Value;

            // The Select is lazy, and SetDataList enumerates it. This produces one wrapper per
            // strategy in the recipe's order, or an empty list when Strategies is empty.
            var strats = recipe.Strategies.Select(s => new GH_RegionStrategy(s));
            DA.SetDataList(0, strats);


        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("15F2C4CB-BB16-4877-BB3A-EEF9C64B0094");
    }
}
