/*
 * Takes a Region apart into its planar subdivision extents and its recipe, the counterparts of the
 * boundary and recipe inputs of Create Region. The region's plane is converted back with
 * ToRhinoPlane, the reverse of the ToStudioPlane call used when a region is built. It is paired
 * with the extents in a single GH_PSub.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.GH.Regions.Main
{
    public class DeconstructRegion : STUDIOLicensedComponent
    {
        public DeconstructRegion() : base("Deconstruct Region", "DeRegion", "Deconstruct a region","RenraNex","04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PSub_Param(), "Extents", "E", "Planar Subdivision extents of region", GH_ParamAccess.item);
            pManager.AddParameter(new Recipe_Param(), "Recipe", "R", "Region Recipe", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Region ghRegion = new GH_Region();

            if (!DA.GetData(0, ref ghRegion)) return;

            var region = ghRegion.Value;

            DA.SetData(0, new GH_PSub(region.Extents.Duplicate(),region.Plane.ToRhinoPlane()));
            // Create Region stores the recipe as an Asset<Recipe>. The explicit cast turns
            // region.Recipe back into the Recipe that GH_Recipe wraps.
            DA.SetData(1, new GH_Recipe((Recipe)region.Recipe));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("65EF9679-1714-4397-A4FC-414F80237316");
    }
}
