/*
 * Takes one recipe and outputs its strategies, each wrapped in a goo for the list output. The
 * recipe's name and length units are not output. When the recipe input is missing, the output is
 * left empty.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions.Main
{
    public class DeconstructRecipe : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;


        public DeconstructRecipe()
          : base("Deconstruct Recipe", "DeRecipe", "Deconstruct Recipe", 
                "RenraNex", "04_Regions")
        { }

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
            var recipe = new GH_Recipe();

            // If the input yields nothing, the solve ends without touching the output.
            if (!DA.GetData(0, ref recipe)) return;

            // Select is lazy, and SetDataList enumerates it. It yields one goo per strategy in the
            // recipe's order, and an empty strategy list gives an empty output.
            var strategies = recipe.Value.Strategies.Select(s => new GH_RegionStrategy(s));
            DA.SetDataList(0, strategies);
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("15F2C4CB-BB16-4877-BB3A-EEF9C64B0094");
    }
}
