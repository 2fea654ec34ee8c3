/*
 * Hidden Grasshopper component that builds a LayoutSetup from a template layout name, paired lists
 * of detail names and extents, optional paired lists of user attribute keys and values, and a
 * raster-mode flag. SolveInstance reads the inputs and checks that each pair of lists has matching
 * counts. It then creates the LayoutSetup, sets RasterMode, adds one detail setup per name/extent
 * pair and one user attribute per key/value pair in list order, and outputs the result wrapped in
 * GH_LayoutSetup. A count mismatch, or any exception thrown while building, gives a warning and no
 * output.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Drawings;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.RhinoCommon.Drawings.Generators;
using System.Windows.Forms;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNex.GH.Obsolete
{
    public class CreateLayoutSetup_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public CreateLayoutSetup_Component_OBSOLETE()
          : base("Create Layout Setup", "Layout",
              "Create a layout setup to be drawn",
              "RenraNex", "07_Drawing")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("LayoutTemplateName", "L", "Name of the layout to use as a template", GH_ParamAccess.item);
            pManager.AddTextParameter("DetailNames", "D", "Names of details to setup", GH_ParamAccess.list);
            // Matched by index to DetailNames, so the i-th rectangle is the extent of the i-th
            // detail name.
            pManager.AddRectangleParameter("DetailExtents", "E", "Extents of details", GH_ParamAccess.list);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            // Each Optional line follows the AddParameter call it refers to, so index 3 here is
            // UserAttributeKeys; reordering the inputs would shift these indexes.
            pManager[3].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[4].Optional = true;
            pManager.AddBooleanParameter("RasterMode", "R", "Use Raster (true) or Vector (false) printing.", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string layoutTemplateName = string.Empty;
            List<string> detailNames = new List<string>();
            List<Rectangle3d> detailExtents = new List<Rectangle3d>();
            List<string> userAttributeKeys = new List<string>();
            List<string> userAttributeValues = new List<string>();
            bool rasterMode = false;

            // The template name and both detail lists are required; if any of them yields no data,
            // the solve ends with no output.
            if (!DA.GetData(0, ref layoutTemplateName)) { return; }
            if (!DA.GetDataList(1, detailNames)) { return; }
            if (!DA.GetDataList(2, detailExtents)) { return; }
            // If neither attribute list is connected, both stay empty, pass the count check with 0
            // and 0, and no attributes are added.
            DA.GetDataList(3, userAttributeKeys);
            DA.GetDataList(4, userAttributeValues);
            DA.GetData(5, ref rasterMode);

            // For example, three names with two rectangles would make the loop below read
            // detailExtents[2] past the end, so the mismatch is rejected before anything is built.
            if (detailNames.Count != detailExtents.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Must provide the same number of Detail Names as Detail Extents");
                return;
            }
            // One key with no value gives counts 1 and 0, which stops here before any LayoutSetup
            // is created.
            if (userAttributeKeys.Count != userAttributeValues.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            // Errors from the LayoutSetup constructor or from the Add calls become a warning
            // instead of propagating out of the component.
            try
            {
                LayoutSetup layoutSetup = new LayoutSetup(layoutTemplateName);

                layoutSetup.RasterMode = rasterMode;
                for (int i = 0; i < detailNames.Count; i++)
                {
                    layoutSetup.AddDetailSetup(detailNames[i], detailExtents[i]);
                }

                for (int i = 0; i < userAttributeKeys.Count; i++)
                {
                    layoutSetup.AddUserAttribute(userAttributeKeys[i], userAttributeValues[i]);
                }

                DA.SetData(0, new GH_LayoutSetup(layoutSetup));
            }
            catch (Exception e)
            {
                // Only the exception message reaches the user, and the output stays unset for this
                // solve.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, e.Message);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("B65D6D64-EFAE-4DC0-B307-B921E01DC889");
    }
}
