/*
 * Grasshopper component that takes a RenraNex object and a key and outputs the attribute value
 * stored under that key. The lookup uses TryGetValue on the object's Attributes, so an absent key
 * gives a null output rather than an error.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.RenraNexObjects
{
    /// <summary>
    /// Looks up one attribute value by key on a RenraNex object.
    /// </summary>
    public class GetAttribute_Component : STUDIOLicensedComponent
    {
        public GetAttribute_Component()
          : base("Get Attribute", "GetAttr", "Get an attribute from a RenraNex object", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
            pManager.AddTextParameter("Key", "K", "Key of the attribute to get", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Value", "V", "Attribute value if it exists, or null", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject goo = new GH_RenraNexObject();
            string key = string.Empty;

            // When GetData returns false for either input, the solve stops and the output is left
            // unset.
            if (!DA.GetData(0, ref goo)) { return; }
            if (!DA.GetData(1, ref key)) { return; }

            // For example, with attributes {"Level": "3"} the key "Level" gives "3", and the key
            // "Zone" gives null.
            string value = goo.Value.Attributes.TryGetValue(key, out string output) ? output : null;

            DA.SetData(0, value);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("CA8F85A9-22A7-4783-BD6B-045C4CAFC67E");
    }
}
