/*
 * Creates a named region recipe from a list of region strategies. SolveInstance unwraps each
 * strategy and builds a Recipe from them in input order. It sets the recipe's name, takes the
 * length units from the active project, and outputs the recipe wrapped as GH_Recipe.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.GH.Components;
using RenraNex.Projects;

namespace RenraNexGH.Regions;

public class CreateRecipe_Component : STUDIOLicensedComponent
{
    public CreateRecipe_Component()
        : base("Create Recipe", "Recipe",
            "Description",
            "RenraNex", "04_Regions")
    {
    }

    public override GH_Exposure Exposure => GH_Exposure.primary;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddParameter(new RegionStrategy_Param(), "Strategies", "S", "Region Strategies", GH_ParamAccess.list);
        pManager.AddTextParameter("Name", "N", "Recipe Name", GH_ParamAccess.item, "R");
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        // If the strategy list has no data, nothing is output; the name alone is not enough.
        List<GH_RegionStrategy> strategies = new();
        // This starting value matches the input default "R", so it applies even when the name is
        // unwired.
        string name = "R";

        if (!DA.GetDataList(0, strategies))
        {
            return;
        }

        DA.GetData(1, ref name);

        // The strategies are unwrapped in the order received, and the Recipe gets that order.
        var strats = new Recipe(strategies.Select(s => s.Value).ToList());
        strats.Name = name;
        // The units are read from the project active at solve time, so changing the project units
        // needs a re-solve to update the recipe.
        strats.LengthUnits = RenraNexProject.ActiveProject.LengthUnits;
        Recipe recipe = strats;

        DA.SetData(0, new GH_Recipe(recipe));
    }

    protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

    public override Guid ComponentGuid => new Guid("D14DD4D3-6701-4985-9226-82DF83168B38");
}
