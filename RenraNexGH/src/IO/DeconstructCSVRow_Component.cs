/*
 * Takes one CSV row and outputs its values as a text list, so the values can be edited and passed
 * back into Create CSV Row. It stops without output when the input is missing or holds no row.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNexGH.IO
{
    public class DeconstructCSVRow_Component : STUDIOLicensedComponent
    {
        public DeconstructCSVRow_Component() : base("Deconstruct CSV Row", "DeRow", "Deconstruct a CSV Row", "RenraNex", "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSVRow_Param(), "Row", "R", "CSV Row", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Values", "V", "CSV Row Values", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_CSVRow rowGoo = null;
            // With no row connected, GetData fails and the component exits before touching the
            // output.
            if ( !DA.GetData(0, ref rowGoo) ) { return; }

            CSVRow row = rowGoo.Value;
            // A wrapper can arrive with a null Value, for example from an empty upstream result.
            // This case is skipped rather than outputting a null list.
            if ( row == null ) { return; }

            // The row itself is handed to SetDataList as the enumerable, so each value it yields
            // becomes one item of the Values output, in order.
            DA.SetDataList(0, row);
        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FA1BD5C7-E9B4-4395-BC44-A5646046A7B2");
    }
}
