/*
 * Grasshopper component that serializes one RenraNex object to a JSON string with System.Text.Json
 * and writes it to its single text output. Missing input leaves the output empty.
 */
using Grasshopper;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Text.Json;

namespace RenraNexGH.Utility
{
    public class ToJson : STUDIOLicensedComponent
    {
        public ToJson() : base("To Json", "Json", "Serialize a RenraNex Object to Json", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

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
            GH_RenraNexObject gh_sfObject = new GH_RenraNexObject();
            if (!DA.GetData(0, ref gh_sfObject))
            {
                return;
            }


            var obj = gh_sfObject?.Value;
            // The runtime type is passed so that properties of the concrete class are written, not
            // only those of the declared type of Value.
            Type type = obj.GetType();

            // The null options cast selects this Serialize overload and uses the serializer's
            // default settings.
            var json = JsonSerializer.Serialize(obj, type, (JsonSerializerOptions)null);

            DA.SetData(0, json);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("682B8C13-BA4F-4AA3-A6F4-E7FFE3EDADDA");
    }
}
