/*
 * Builds a HeaderOnEdge division strategy from a child recipe and a header strategy. The header
 * strategy comes in as a generic region strategy and is cast to IHeaderStrategy. The recipe is
 * wrapped as a Volatile asset before it is handed over. Both inputs must deliver data, otherwise
 * the solve returns with no output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Regions.DivideStrategies;
using RenraNex.Regions.FillStrategies.Header;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace RenraNexGH.Regions
{
    public class HeaderOnEdgeStrategy_Component : STUDIOLicensedComponent
    {
        public HeaderOnEdgeStrategy_Component() : base("Header On Edge Strategy",
                                          "Header",
                                          "Create a Header OnEdge Division Strategy",
                                          "RenraNex",
                                          "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Child Recipe", GH_ParamAccess.item);
            pManager.AddParameter(new RegionStrategy_Param(), "Header Strategy", "H", "Optional Header Strategy", GH_ParamAccess.item);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Recipe recipe = null;
            GH_RegionStrategy region_strategy = null;

            if (!DA.GetData(0, ref recipe))
                return;

            // Unlike the jamb component, a missing header strategy here ends the solve rather than
            // leaving the header unset.
            if (!DA.GetData(1, ref region_strategy))
                return;


            // The "as" cast yields null for any region strategy that does not implement
            // IHeaderStrategy, and the "?." guards a null wrapper.
            IHeaderStrategy headerStrategy = region_strategy?.Value as IHeaderStrategy;

            // The error shows on the component, but the solve continues, so HeaderOnEdge is built
            // with a null header strategy in that case.
            if (headerStrategy == null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Header Strategy must be an IHeaderStrategy");

            // The Asset wraps recipe.Value with AssetSource.Volatile rather than referring to a
            // stored recipe.
            var strategy = new HeaderOnEdge(new Asset<Recipe>(recipe.Value, AssetSource.Volatile), headerStrategy);

      


            // Wrapping in GH_RegionStrategy lets this result plug into other strategy inputs,
            // including the header input of this component.
            DA.SetData(0, new GH_RegionStrategy(strategy));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D400846D-5092-4A70-9CB8-91C4A7A5E4EB");
    }
}
