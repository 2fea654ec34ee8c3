/*
 * Grasshopper component that unpacks one RenraNex object into four outputs: its name, colour, id
 * and attributes. The attributes come from GetAllAttributes and are wrapped one by one as
 * GH_Attribute to fit the Attribute_Param output. If the input can't be read, the solve ends
 * before any output is set.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.Utility
{
    /// <summary>
    /// Splits a RenraNex object into its name, colour, id and attribute list.
    /// </summary>
    public class GetRenraNexObjectProperties_Component : STUDIOLicensedComponent
    {
        public GetRenraNexObjectProperties_Component()
          : base("Get RenraNex Object Properties", "GetSFProp", "Gets the Name, ID, and Color of a RenraNex Object", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of object", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "C", "Color of object", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of object", GH_ParamAccess.item);
            pManager.AddParameter(new Attribute_Param(), "Attributes", "A", "Attributes of object", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject goo = new GH_RenraNexObject();
            if (!DA.GetData(0, ref goo)) { return; }

            // obj is null when the wrapper holds no value. The ?. on each output then passes null
            // along rather than throwing.
            IRenraNexObject obj = goo?.Value;

            // Indices 0 to 3 follow the order of RegisterOutputParams, so reordering the outputs
            // there means changing these indices too.
            DA.SetData(0, obj?.Name);
            DA.SetData(1, obj?.Color);
            DA.SetData(2, obj?.Id);
            // When obj is null the whole expression is null, so SetDataList gets null rather than
            // an empty sequence.
            DA.SetDataList(3, obj?.Attributes.GetAllAttributes().Select(a => new GH_Attribute(a)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("347F8B3E-6AF2-41DF-95CF-3031B8FE318A");
    }
}
