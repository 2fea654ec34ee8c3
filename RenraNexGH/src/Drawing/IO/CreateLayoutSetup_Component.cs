/*
 * Grasshopper component that builds a new layout setup from a template layout name, detail names
 * with their extents, optional user attributes and print settings. SolveInstance reads all seven
 * inputs and rejects mismatched list lengths. It then creates the LayoutSetup with raster mode and
 * DPI set, adds one detail setup per name and extent pair and one attribute per key and value
 * pair, and outputs the result wrapped as GH_LayoutSetup.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using STUDIO.RhinoCommon.Drawings;

namespace RenraNexGH.Drawing.IO
{
    public class CreateLayoutSetup_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public CreateLayoutSetup_Component() : base("Create Layout Setup", "Layout", "Create a layout setup to be drawn", "RenraNex.Drawings", "IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("LayoutTemplateName", "L", "Name of the layout to use as a template", GH_ParamAccess.item);
            pManager.AddTextParameter("DetailNames", "D", "Names of details to setup", GH_ParamAccess.list);
            pManager.AddRectangleParameter("DetailExtents","E","Extents of details", GH_ParamAccess.list);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[4].Optional = true;
            // Defaults to false, meaning vector printing.
            pManager.AddBooleanParameter("RasterMode", "R", "Use Raster (true) or Vector (false) printing.", GH_ParamAccess.item,false);
            pManager[5].Optional = true;

            // Not marked optional, but its default of 300 supplies a value when nothing is
            // connected.
            pManager.AddIntegerParameter("DPI", "D", "DPI for raster printing.", GH_ParamAccess.item, 300);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string layoutTemplateName = string.Empty;
            List<string> names = new List<string>();
            List<Rectangle3d> extents = new List<Rectangle3d>();
            List<string> attrKeys = new List<string>();
            List<string> attrVals = new List<string>();
            bool rasterMode = false;
            int dpi = 300;

            // The template name, detail names and extents are required; a missing one ends the
            // solve with no output.
            if (!DA.GetData(0, ref layoutTemplateName))
                return;

            if (!DA.GetDataList(1, names))
                return;

            if (!DA.GetDataList(2, extents))
                return;

            // The results of these optional reads are ignored, so unconnected inputs keep the
            // values initialised above: empty lists, false and 300.
            DA.GetDataList(3, attrKeys);
            DA.GetDataList(4, attrVals);
            DA.GetData(5, ref rasterMode);
            DA.GetData(6, ref dpi);

            // Names and extents are paired by index. Names ["Plan","Section"] with two rectangles
            // give two detail setups, while three names and two rectangles stop here with an
            // error.
            if (names.Count != extents.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of Detail Names as Detail Extents");
                return;
            }

            if (attrKeys.Count != attrVals.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }
            try
            {
                // Raster mode and DPI are set at construction, before any detail or attribute is
                // added.
                LayoutSetup setup = new LayoutSetup(layoutTemplateName) { RasterMode = rasterMode,
                    DPI = dpi
                };

                for (int i = 0; i < names.Count; i++)
                {
                    setup.AddDetailSetup(names[i], extents[i]);
                }

                for (int i = 0; i < attrKeys.Count; i++)
                {
                    setup.AddUserAttribute(attrKeys[i], attrVals[i]);
                }

                DA.SetData(0, new GH_LayoutSetup(setup));
            }
            catch (Exception ex)
            {
                // Exceptions from the constructor or the Add calls are reported here and leave the
                // output unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }


        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("71f51d31-a7a9-4764-9040-1f9073cb1886");
    }
}
