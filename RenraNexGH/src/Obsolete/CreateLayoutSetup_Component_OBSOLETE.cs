/*
 * Builds a layout setup from a template layout name, paired detail names and rectangular extents,
 * optional paired user-attribute keys and values, and a raster flag. The lists are checked for
 * matching lengths first. Then each detail name is paired by index with its extent, and each key
 * with its value, on a new LayoutSetup. Any exception thrown while building is reported as a
 * component error, and no output is set in that case.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using RenraNex.GH.Core.Params;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Resources;

namespace RenraNexGH.Obsolete
{
    public class CreateLayoutSetup_Component_OBSOLETE : STUDIOLicensedComponent
    {
        public CreateLayoutSetup_Component_OBSOLETE()
          : base("Create Layout Setup", "Layout", "Create a layout setup to be drawn", "RenraNex", "07_Drawing")
        {
        }

        /// <summary>
        /// Exposure override for this component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("LayoutTemplateName", "L", "Name of the layout to use as a template", GH_ParamAccess.item);

            // Names and extents are parallel lists: the name at index i goes with the rectangle at
            // index i.
            pManager.AddTextParameter("DetailNames", "D", "Names of details to setup", GH_ParamAccess.list);
            pManager.AddRectangleParameter("DetailExtents", "E", "Extents of details", GH_ParamAccess.list);

            // The keys pair by index with the values at input 4. Inputs 3 and 4 are optional, so a
            // layout can have no user attributes.
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[3].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[4].Optional = true;
            // Input 5 defaults to false, which selects vector printing.
            pManager.AddBooleanParameter("RasterMode", "R", "Use Raster (true) or Vector (false) printing.", GH_ParamAccess.item, false);
            pManager[5].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string layoutName = string.Empty;
            List<string> detailNames = new List<string>();
            List<Rhino.Geometry.Rectangle3d> extents = new List<Rhino.Geometry.Rectangle3d>();
            List<string> userKeys = new List<string>();
            List<string> userValues = new List<string>();
            bool rasterMode = false;

            // The template name and both detail lists are required, and the solve stops silently
            // if any of them cannot be read.
            if (!DA.GetData(0, ref layoutName)) return;

            if (!DA.GetDataList(1, detailNames)) return;
            if (!DA.GetDataList(2, extents)) return;

            // If these optional inputs are left unconnected, the lists stay empty and rasterMode
            // stays false, so the attribute loop below does nothing.
            DA.GetDataList(3, userKeys);
            DA.GetDataList(4, userValues);
            DA.GetData(5, ref rasterMode);

            // Three names with two extents, for example, stop the solve here with an error, before
            // any layout is created.
            if (detailNames.Count != extents.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of Detail Names as Detail Extents");
                return;
            }

            // This check guards the index pairing in the attribute loop, where a shorter value
            // list would otherwise throw on userValues[i].
            if (userKeys.Count != userValues.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            // Errors from the LayoutSetup constructor or its add methods are caught below and
            // shown as the component's error message, so the output stays unset.
            try
            {
                LayoutSetup layout = new LayoutSetup(layoutName);
                layout.RasterMode = rasterMode;

                // Details are added in input order, and since the counts were already checked,
                // extents[i] always exists.
                for (int i = 0; i < detailNames.Count; i++)
                {
                    layout.AddDetailSetup(detailNames[i], extents[i]);
                }

                // Attributes are added in input order. What happens with duplicate keys depends on
                // AddUserAttribute.
                for(int i = 0; i < userKeys.Count; i++)
                {
                    layout.AddUserAttribute(userKeys[i], userValues[i]);
                }

                // The output is set only after every detail and attribute has been added without
                // an exception.
                DA.SetData(0, new GH_LayoutSetup(layout));
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("B65D6D64-EFAE-4DC0-B307-B921E01DC889");
    }
}
