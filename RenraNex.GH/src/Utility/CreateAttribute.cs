/*
 * Grasshopper component that pairs a key and a value text into an ObjectAttribute and outputs it
 * wrapped as a GH_Attribute, the same wrapper that GetRenraNexObjectProperties_Component outputs.
 * Both inputs are required.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.Utility
{
    public class CreateAttribute : STUDIOLicensedComponent
    {
        public CreateAttribute()
          : base("Create Attribute", "Attr", "Create an attribute", "RenraNex", "00_Params")
        { }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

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
            // These empty strings are only starting values, because GetData overwrites them when
            // data arrives.
            string key = string.Empty;
            string value = string.Empty;
            // A false return from either read ends the solve without setting the output.
            if (!DA.GetData(0, ref key)) { return; }
            if (!DA.GetData(1, ref value)) { return; }

            ObjectAttribute att = new ObjectAttribute(key, value);

            // The wrapper lets the attribute travel through the Attribute_Param output registered
            // above.
            DA.SetData(0, new GH_Attribute(att));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("67BCC648-B79D-405F-B400-341E481674FC");
    }
}
