/*
 * Grasshopper component that takes one layout setup and returns a setup with extra user
 * attributes. Keys and values arrive as two parallel optional lists. SolveInstance checks that
 * they have equal length, then calls AddUserAttribute for each pair on the result of Duplicate and
 * outputs that, so setup.Value itself is never passed to AddUserAttribute.
 */
using Grasshopper.Kernel;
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
    public class AddUserAttributeToLayoutSetup_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public AddUserAttributeToLayoutSetup_Component() : base("Add User Attribute To Layout Setup", "AddAttr", "Add user attributes to a layout setup", "RenraNex.Drawings", "IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            
            pManager.AddParameter(new LayoutSetup_Param(),"LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.item);
            pManager.AddTextParameter("UserAttributeKeys", "K", "Keys of user attributes to add to layour", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddTextParameter("UserAttributeValues", "V", "Values of user attributes to add to layour", GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetup", "LS", "Layout Setup", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_LayoutSetup setup = null;
            List<string> attrKeys = new List<string>();
            List<string> attrVals = new List<string>();

            // The layout setup is required; without it nothing is output.
            if (!DA.GetData(0, ref setup))
                return;


            DA.GetDataList(1, attrKeys);
            DA.GetDataList(2, attrVals);

            // Keys and values are paired by index, so the counts must match. Omitting both gives
            // two empty lists, which pass this check and output a duplicate with no added
            // attributes.
            if (attrKeys.Count != attrVals.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Must provide the same number of User Attribute Keys as User Attribute Values");
                return;
            }
            try
            {
                var newSetup = setup.Value.Duplicate();
                for (int i = 0; i < attrKeys.Count; i++)
                {
                    // Key i gets value i: for keys ["Sheet","Rev"] and values ["A1","3"], Sheet
                    // maps to A1 and Rev to 3.
                    newSetup.AddUserAttribute(attrKeys[i], attrVals[i]);
                }

                DA.SetData(0, new GH_LayoutSetup(newSetup));
            }
            catch (Exception ex)
            {
                // Any exception from Duplicate or AddUserAttribute becomes an error message and
                // leaves the output unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }


        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("941C9521-748D-4E97-8CE0-F02365F622A3");
    }
}
