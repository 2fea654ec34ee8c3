/*
 * Builds a new layout setup from a template layout name, detail names paired with detail extents,
 * optional user attributes, and raster or vector print settings with a DPI value. All inputs are
 * read first, and both pairings are checked for equal length. Only then is the setup constructed,
 * filled in index order with detail setups and then attributes, and emitted. Any exception from
 * the constructor or the add calls becomes an error message with no output.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Drawings;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.GH.Components;

namespace RenraNexGH.Drawing
{
    public class CreateLayoutSetup_Component : STUDIOLicensedComponent
    {
        public CreateLayoutSetup_Component() : base("Create Layout Setup", "Layout", "Create a layout setup to be drawn", "RenraNex", "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // 0
            pManager.AddTextParameter("LayoutTemplateName", "L", "Name of the layout to use as a template", GH_ParamAccess.item);
            pManager.AddTextParameter("DetailNames", "D", "Names of details to setup", GH_ParamAccess.list);
            pManager.AddRectangleParameter("DetailExtents", "E", "Extents of details", GH_ParamAccess.list);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[4].Optional = true;
            // RasterMode and DPI register defaults of false and 300. These match the local initial
            // values in SolveInstance, so an unconnected input gives the same setting either way.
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
            var layoutTemplateName = string.Empty;
            var detailNames = new List<string>();
            var detailRectangles = new List<Rectangle3d>();
            var kKeys = new List<string>();
            var kValues = new List<string>();
            var rasterMode = false;
            var DPI = 300; 

            // Template name, detail names and detail extents are required; if any is missing the
            // solution ends without a message.
            if (!DA.GetData(0, ref layoutTemplateName)) return;
            if (!DA.GetDataList(1, detailNames)) return;
            if (!DA.GetDataList(2, detailRectangles)) return;
            DA.GetDataList(3, kKeys);
            DA.GetDataList(4, kValues);
            DA.GetData(5, ref rasterMode);
            DA.GetData(6, ref DPI);

            // Detail names and extents pair by index, so two names with three rectangles give an
            // error instead of dropping the extra rectangle.
            if (detailNames.Count != detailRectangles.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of Detail Names as Detail Extents");
                return;
            }

            if (kKeys.Count != kValues.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            try
            {
                // RasterMode and DPI are set in the initializer, before any detail or attribute is
                // added.
                var layoutSetup = new LayoutSetup(layoutTemplateName)
                {
                    RasterMode = rasterMode,
                    DPI = DPI
                };

                for (int i = 0; i < detailNames.Count; i++)
                {
                    // Each name is registered with the rectangle at the same index, so names A and
                    // B with rectangles R0 and R1 give A with R0 and B with R1.
                    layoutSetup.AddDetailSetup(detailNames[i], detailRectangles[i]);
                }

                // User attributes are added after the details; with no keys and values connected
                // this loop does nothing.
                for (int i = 0; i < kKeys.Count; i++)
                {
                    layoutSetup.AddUserAttribute(kKeys[i], kValues[i]);
                }

                DA.SetData(0, new GH_LayoutSetup(layoutSetup));
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("71f51d31-a7a9-4764-9040-1f9073cb1886");
    }
}
