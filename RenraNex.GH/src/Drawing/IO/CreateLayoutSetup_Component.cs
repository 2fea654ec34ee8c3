/*
 * Builds a new layout setup from a template layout name and several other inputs. These are detail
 * names paired by index with rectangular extents, optional user attribute key/value pairs, a
 * raster flag and a DPI. Both pairings are checked for equal length before anything is built.
 * Exceptions during construction become error messages with no output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Drawing.IO
{
    public class CreateLayoutSetup_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public CreateLayoutSetup_Component() : base("Create Layout Setup", "Layout", "Create a layout setup to be drawn", "RenraNex.Drawings", "IO") { }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by position 0 to 6, so the registration order here must
            // stay in step with it.
            pManager.AddTextParameter("LayoutTemplateName", "L", "Name of the layout to use as a template", GH_ParamAccess.item);
            pManager.AddTextParameter("DetailNames", "D", "Names of details to setup", GH_ParamAccess.list);
            pManager.AddRectangleParameter("DetailExtents", "E", "Extents of details", GH_ParamAccess.list);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddBooleanParameter("RasterMode", "R", "Use Raster (true) or Vector (false) printing.", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
            pManager.AddIntegerParameter("DPI", "D", "DPI for raster printing.", GH_ParamAccess.item, 300);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            List<string> detailNames = new List<string>();
            List<Rectangle3d> detailExtents = new List<Rectangle3d>();
            List<string> keys = new List<string>();
            List<string> values = new List<string>();
            // Fallbacks used when the optional raster flag or the DPI input supplies nothing.
            bool rasterMode = false;
            int dpi = 300;

            if (!DA.GetData(0, ref name)) return;
            // Template name, detail names and extents are all required; any missing one stops the
            // solve.
            if (!DA.GetDataList(1, detailNames)) return;
            if (!DA.GetDataList(2, detailExtents)) return;
            DA.GetDataList(3, keys);
            DA.GetDataList(4, values);
            DA.GetData(5, ref rasterMode);
            DA.GetData(6, ref dpi);

            // Detail i uses extents i, so 2 names with 3 rectangles is rejected here.
            if (detailNames.Count != detailExtents.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of Detail Names as Detail Extents");
                return;
            }
            // User attributes follow the same index pairing as the details.
            if (keys.Count != values.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            try
            {
                // The initializer sets RasterMode and DPI right after the constructor runs with
                // the template name.
                STUDIO.RhinoCommon.Drawings.LayoutSetup setup = new STUDIO.RhinoCommon.Drawings.LayoutSetup(name) { RasterMode = rasterMode, DPI = dpi };
                for (int i = 0; i < detailNames.Count; i++)
                    setup.AddDetailSetup(detailNames[i], detailExtents[i]);
                for (int i = 0; i < keys.Count; i++)
                    setup.AddUserAttribute(keys[i], values[i]);

                DA.SetData(0, new STUDIO.GH.Params.GH_LayoutSetup(setup));
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("71f51d31-a7a9-4764-9040-1f9073cb1886");
    }
}
