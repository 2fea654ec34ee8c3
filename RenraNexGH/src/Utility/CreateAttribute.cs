/*
 * Grasshopper component that wraps a key and a value into an ObjectAttribute and outputs it as a
 * GH_Attribute. Both text inputs are required, and the result is a standalone attribute value
 * rather than a change applied to an object.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Utility
{
    public class CreateAttribute : STUDIOLicensedComponent
    {
        public CreateAttribute() : base("Create Attribute", "Attr", "Create an attribute", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Key", "K", "Key", GH_ParamAccess.item);
            pManager.AddTextParameter("Value", "V", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Attribute_Param(), "Attribute", "A", "Attribute", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string key = "";
            string val = "";

            // Key is read first. If it is missing, Value is never read and the output stays empty.
            if (!DA.GetData(0, ref key))
            {
                return;
            }

            // A missing value also ends the solve, so a key alone never produces an attribute.
            if (!DA.GetData(1, ref val))
            {
                return;
            }

            ObjectAttribute attribute = new ObjectAttribute(key, val);

            DA.SetData(0, new GH_Attribute(attribute));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("67BCC648-B79D-405F-B400-341E481674FC");
    }
}
