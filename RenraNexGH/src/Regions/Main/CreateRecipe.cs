/*
 * Grasshopper component that bundles a list of region strategies and a name into one recipe,
 * stamped with the active project's length units. SolveInstance unwraps each strategy goo, builds
 * the recipe, then wraps the recipe in a goo for the single output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Regions.Main
{
    public class CreateRecipe : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;


        public CreateRecipe()
          : base("Create Recipe", "Recipe", "Description", 
                "RenraNex", "04_Regions")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategies", "S", "Region Strategies", GH_ParamAccess.list);
            // Defaults to "R" when the input is left unconnected.
            pManager.AddTextParameter("Name", "N", "Recipe Name", GH_ParamAccess.item, "R");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var strategies = new List<GH_RegionStrategy>();
            // Fallback matching the registered default, kept if input 1 yields nothing.
            string name = "R";
            
            // A missing strategy list ends the solve with no output. The name is read only after
            // this check.
            if (!DA.GetDataList(0, strategies)) return;
            DA.GetData(1, ref name);

            // Length units are read from the active project at solve time, not taken from any
            // input.
            var recipe = new Recipe(strategies.Select(s => s.Value).ToList())
            {
                LengthUnits = RenraNexProject.ActiveProject.LengthUnits,
                Name = name
            };

            DA.SetData(0, new GH_Recipe(recipe));
        }


        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("D14DD4D3-6701-4985-9226-82DF83168B38");
    }
}
