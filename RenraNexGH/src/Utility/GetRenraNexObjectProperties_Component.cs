/*
 * Grasshopper component that unpacks a RenraNex object's name, color, ID and attributes onto four
 * outputs. SolveInstance reads one object wrapper and writes each property to its matching output
 * index, turning every attribute into a GH_Attribute for the list output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Utility
{
    public class GetRenraNexObjectProperties_Component : STUDIOLicensedComponent
    {
        public GetRenraNexObjectProperties_Component() : base("Get RenraNex Object Properties", "GetSFProp", "Gets the Name, ID, and Color of a RenraNex Object", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RenraNexObject_Param(), "RenraNex Object", "O", "RenraNex Object", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output order here fixes indices 0 to 3, which SetData and SetDataList use in
            // SolveInstance.
            pManager.AddTextParameter("Name", "N", "Name of object", GH_ParamAccess.item);
            pManager.AddColourParameter("Color", "C", "Color of object", GH_ParamAccess.item);
            pManager.AddParameter(new Guid_Param(), "ID", "ID", "ID of object", GH_ParamAccess.item);
            pManager.AddParameter(new Attribute_Param(), "Attributes", "A", "Attributes of object", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_RenraNexObject gH_RenraNexObject = new GH_RenraNexObject();
            // Missing or unconvertible input ends the solve with all four outputs empty.
            if (!DA.GetData(0, ref gH_RenraNexObject))
            {
                return;
            }

            // Because the reads below are null-conditional, a wrapper with no value passes null to
            // each output setter.
            var value = gH_RenraNexObject?.Value;

            DA.SetData(0, value?.Name);
            DA.SetData(1, value?.Color);
            DA.SetData(2, value?.Id);
            // Select runs lazily over GetAllAttributes, and each attribute becomes its own
            // GH_Attribute item in the list output.
            DA.SetDataList(3, value?.Attributes.GetAllAttributes().Select(a => new GH_Attribute(a)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("347F8B3E-6AF2-41DF-95CF-3031B8FE318A");
    }
}
