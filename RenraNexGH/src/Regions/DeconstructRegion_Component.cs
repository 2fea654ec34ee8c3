/*
 * Reads one region and outputs its extents as a planar subdivision placed on the region's own
 * plane. The output subdivision is built from the result of calling Duplicate on the region's
 * Extents, together with the region's plane converted to a Rhino plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Regions;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNexGH.Regions
{
    public class DeconstructRegion_Component : STUDIOLicensedComponent
    {
        public DeconstructRegion_Component() : base("Deconstruct Region",
                                          "DeRegion",
                                          "Deconstruct a region",
                                          "RenraNex",
                                          "04_Regions")



        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Region_Param(), "Region", "R", "Region", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PlanarSubdivision_Param(), "Extents", "E", "Planar Subdivision extents of region", GH_ParamAccess.item);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Region reg = null;
            // With no region on the input the solve returns early, so this iteration's output
            // stays empty.
            if (!DA.GetData(0, ref reg))
                return;

            var region = reg.Value;


            // ToRhinoPlane turns the region's plane into the Rhino plane type that
            // GH_PlanarSubdivision takes. The subdivision gets the object returned by
            // Extents.Duplicate().
            DA.SetData(0, new GH_PlanarSubdivision(region.Extents.Duplicate(), region.Plane.ToRhinoPlane()));
        }



        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Grasshopper uses this GUID to find the component again when a saved definition is
        /// loaded, so it must stay the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("65EF9679-1714-4397-A4FC-414F80237316");
    }



}
