/*
 * Grasshopper component that turns one RenraNex object into JSON text with System.Text.Json. The
 * object's runtime type is passed to Serialize, so the members of the concrete class are written
 * and not only those of the interface.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Text.Json;

namespace RenraNex.GH.Utility
{
    /// <summary>
    /// Serialises a RenraNex object to JSON text using System.Text.Json.
    /// </summary>
    public class ToJson : STUDIOLicensedComponent
    {
        public ToJson()
          : base("To Json", "Json", "Serialize a RenraNex Object to Json", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex object", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Json", "J", "Json", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject goo = new GH_RenraNexObject();
            if (!DA.GetData(0, ref goo)) { return; }

            // Only the wrapper's Value is serialised, not the wrapper itself.
            var obj = goo?.Value;
            // A null obj throws here, so a wrapper holding no value ends the solve with an error
            // instead of giving "null" text.
            Type type = obj.GetType();

            // With the runtime type, every public property of the concrete class is written. For
            // example, a class with an extra property beyond IRenraNexObject has that property in
            // the JSON too.
            string json = JsonSerializer.Serialize(obj, type);

            DA.SetData(0, json);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("682B8C13-BA4F-4AA3-A6F4-E7FFE3EDADDA");
    }
}
