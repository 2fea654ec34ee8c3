/*
 * Grasshopper component that bundles a list of region strategies and a name into one Recipe and
 * outputs it wrapped as GH_Recipe. Strategies arrive as GH_RegionStrategy wrappers and are
 * unwrapped to their values. The recipe takes its length units from the active project at solve
 * time, not from any input.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using RenraNex.Regions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace RenraNex.GH.Regions.Main
{
    public class CreateRecipe : STUDIOLicensedComponent
    {
        public CreateRecipe() : base("Create Recipe", "Recipe", "Description","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategies", "S", "Region Strategies", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Recipe Name", GH_ParamAccess.item,"R");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_RegionStrategy> strats = new List<GH_RegionStrategy>();
            string name = "R";

            // The strategy list is required, so when it yields no data nothing is output this
            // iteration. The name input keeps "R" from its registered default when unconnected.
            if (!DA.GetDataList(0, strats)) return;
            DA.GetData(1,ref name);

            var regionStrats = strats.Select(s => s.Value).ToList();

            // LengthUnits is read from RenraNexProject.ActiveProject on every solve, so the recipe
            // carries whatever units the project has at that moment.
            var recipe = new Recipe(regionStrats)
            {
                LengthUnits = RenraNexProject.ActiveProject.LengthUnits,
                Name = name,
            };


            var ghRecipe = new GH_Recipe(recipe);
            DA.SetData(0, ghRecipe);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D14DD4D3-6701-4985-9226-82DF83168B38");
    }
}
