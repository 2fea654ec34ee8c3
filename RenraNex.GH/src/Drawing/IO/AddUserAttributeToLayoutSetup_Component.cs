/*
 * Adds user attributes to a layout setup. The component reads one setup and two parallel lists of
 * keys and values. It requires the lists to match in length, then applies each pair to the object
 * returned by Duplicate and outputs that object. Failures in duplicating or adding are reported as
 * errors and produce no output.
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
    public class AddUserAttributeToLayoutSetup_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public AddUserAttributeToLayoutSetup_Component() : base("Add User Attribute To Layout Setup", "AddAttr", "Add user attributes to a layout setup", "RenraNex.Drawings", "IO") { }
        
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.item);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            STUDIO.GH.Params.GH_LayoutSetup setupGoo = null;
            List<string> keys = new List<string>();
            List<string> values = new List<string>();

            // The layout setup is required; without it nothing is output.
            if (!DA.GetData(0, ref setupGoo)) return;
            // Keys and values are optional. If both are left empty, their counts are both 0, so
            // the setup is passed on without new attributes.
            DA.GetDataList(1, keys);
            DA.GetDataList(2, values);

            // Pairs are matched by index, so 3 keys with 2 values is rejected here before any
            // attribute is added.
            if (keys.Count != values.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }

            try
            {
                // Attributes are added to the result of Duplicate, not to the incoming goo's
                // Value.
                STUDIO.RhinoCommon.Drawings.LayoutSetup setup = setupGoo.Value.Duplicate();
                for (int i = 0; i < keys.Count; i++)
                    setup.AddUserAttribute(keys[i], values[i]);

                // Output only happens when every pair was added without an exception.
                DA.SetData(0, new STUDIO.GH.Params.GH_LayoutSetup(setup));
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("941C9521-748D-4E97-8CE0-F02365F622A3");
    }
}
