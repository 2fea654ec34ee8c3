/*
 * Unpacks a wrapped CSV into its name, header row and data rows, rewrapping each row so it can
 * feed row-level components.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.IO
{
    public class DeconstructCSV_Component : STUDIOLicensedComponent
    {
        public DeconstructCSV_Component()
          : base("Deconstruct CSV", "DeCSV", "Deconstruct a CSV", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "CSV Name", GH_ParamAccess.item);
            pManager.AddParameter(new CSVRow_Param(), "Header", "H", "CSV Header", GH_ParamAccess.item);
            pManager.AddParameter(new CSVRow_Param(), "Rows", "R", "CSV Rows", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            GH_CSV ghCsv = null;
            // Stops when nothing is read or the wrapper itself is null.
            if (!da.GetData(0, ref ghCsv) || ghCsv == null)
                return;
            CSV csv = ghCsv.Value;
            if (csv == null)
                return;
            // The name is output as-is, even when it is empty.
            da.SetData(0, csv.Name);
            // The Header output is left empty when the CSV has no header, rather than carrying a
            // null row.
            if (csv.Header != null)
                da.SetData(1, new GH_CSVRow(csv.Header));
            // Each CSVRow gets a new GH_CSVRow wrapper, giving one list item per row in order.
            da.SetDataList(2, csv.Rows.Select<CSVRow, GH_CSVRow>(r => new GH_CSVRow(r)));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("0266B009-0E93-4952-852D-C4DE251C9B36");
    }
}
