/*
 * Builds a JambsAndHeaders division strategy from a child recipe, a verticality threshold, an
 * optional header strategy and a header-on-bottom flag. Only the recipe is required. The other
 * inputs fall back to registered defaults or are left unset. The header strategy is attached after
 * construction through a property, and only when one is connected. When connected, it must
 * implement IHeaderStrategy.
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
    public class JambAndHeaderStrategy_Component : STUDIOLicensedComponent
    {
        public JambAndHeaderStrategy_Component() : base("Jamb And Header Strategy",
                                          "Jambs",
                                          "Create a Jamb and Header Division Strategy",
                                          "RenraNex",
                                          "04_Regions")



        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Child Recipe", GH_ParamAccess.item);
            // When nothing is connected, 0.5 is the threshold handed to JambsAndHeaders.
            pManager.AddNumberParameter("Threshold", "T", "Threshold of verticality to determine jams", GH_ParamAccess.item, 0.5);
            pManager.AddParameter(new RegionStrategy_Param(), "Header Strategy", "H", "Optional Header Strategy", GH_ParamAccess.item);
            // The indexer counts inputs in registration order, so index 2 is the header strategy
            // and index 3 the bottom flag. Reordering the Add calls means updating these indices
            // and the GetData indices.
            pManager[2].Optional = true;

            pManager.AddBooleanParameter("Header on Bottom", "B", "Add header to bottom edge", GH_ParamAccess.item, false);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RegionStrategy_Param(), "Strategy", "S", "Region Strategy", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Recipe recipe = null;
            double threshold = 0;
            GH_RegionStrategy headerDivisionStrategy = null;
            bool headerOnBottom = false;

            if (!DA.GetData(0, ref recipe))
                return;
            // Return values are ignored for these reads. A failed read leaves the locals at 0,
            // null and false. Note that 0 differs from the registered threshold default of 0.5.
            DA.GetData(1, ref threshold);
            DA.GetData(2, ref headerDivisionStrategy);
            DA.GetData(3, ref headerOnBottom);

            // HeaderOnBottom is set in the initializer, right after the recipe asset and threshold
            // go through the constructor.
            var strategy = new JambsAndHeaders(new Asset<Recipe>(recipe.Value, AssetSource.Volatile), threshold)
            {
                HeaderOnBottom = headerOnBottom
            };

            // Without a connected header strategy, the HeaderStrategy property is left as the
            // constructor set it.
            if (headerDivisionStrategy != null)
            {
                IHeaderStrategy headerStrategy = headerDivisionStrategy.Value as IHeaderStrategy;

                // The error is reported, yet HeaderStrategy is still assigned, receiving null when
                // the cast failed.
                if (headerStrategy == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Header Strategy must be an IHeaderStrategy");

                strategy.HeaderStrategy = headerStrategy;
            }


            DA.SetData(0, new GH_RegionStrategy(strategy));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("EE373358-8E87-43F8-A30E-8C4A18796158");
    }
}
