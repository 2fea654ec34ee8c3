/*
 * Splits a wrapped CSV row back into its cell values as a text list, the reverse of building a row
 * from values.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.IO
{
    public class DeconstructCSVRow_Component : STUDIOLicensedComponent
    {
        public DeconstructCSVRow_Component()
          : base("Deconstruct CSV Row", "DeRow", "Deconstruct a CSV Row", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSVRow_Param(), "Row", "R", "CSV Row", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Values", "V", "CSV Row Values", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            GH_CSVRow ghCsvRow = null;
            // Returns with no output when no row arrives on the input.
            if (!da.GetData(0, ref ghCsvRow))
                return;
            CSVRow csvRow = ghCsvRow.Value;
            // A wrapper with no row inside also produces no output.
            if (csvRow == null)
                return;
            // The CSVRow itself is the list source, so each of its cells becomes one output item,
            // in row order.
            da.SetDataList(0, csvRow);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FA1BD5C7-E9B4-4395-BC44-A5646046A7B2");
    }
}
