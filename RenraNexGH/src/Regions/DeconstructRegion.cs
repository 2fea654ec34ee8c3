/*
 * Splits a region into its planar subdivision extents and its recipe as a Grasshopper component.
 * SolveInstance reads one region wrapper, then writes two outputs in the order they are
 * registered: index 0 gets the extents paired with the region's plane, and index 1 gets the
 * recipe.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Regions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;
using GeometryConversions = STUDIO.RhinoCommon.Extensions.GeometryConversions;

namespace RenraNexGH.Regions
{
    public class DeconstructRegion : STUDIOLicensedComponent
    {
        public DeconstructRegion() : base("Deconstruct Region", "DeRegion", "Deconstruct a region", "RenraNex", "04_Regions")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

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
            GH_Region gH_Region = new GH_Region();
            // If the input is empty or cannot be converted, GetData returns false and the solve
            // ends without setting either output.
            if (!DA.GetData(0, ref gH_Region))
            {
                return;
            }

            Region region = gH_Region.Value;

            // Extents is duplicated before wrapping, and the region's plane is converted to a
            // Rhino plane for the new wrapper.
            DA.SetData(0, new GH_PSub(region.Extents.Duplicate(), GeometryConversions.ToRhinoPlane(region.Plane)));
            // The explicit cast throws if the region's recipe is not a Recipe.
            DA.SetData(1, new GH_Recipe((Recipe)region.Recipe));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("65EF9679-1714-4397-A4FC-414F80237316");
    }
}
