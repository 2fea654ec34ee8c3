/*
 * Assembles a CSV object from a name, a header row, a list of rows and a delimiter, every one of
 * them optional. Each input is read into a local that already holds a default, so an unconnected
 * input keeps that default. The name and header are assigned only when supplied, which leaves the
 * CSV's own defaults in place otherwise. Rows and delimiter are always assigned.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNex.GH.IO
{
    public class CreateCSV_Component : STUDIOLicensedComponent
    {
        public CreateCSV_Component()
          : base("Create CSV", "CSV", "Create a CSV", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of CSV. Will become name of file when exported", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager.AddParameter(new CSVRow_Param(), "Header", "H", "CSV Header Row", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddParameter(new CSVRow_Param(), "Rows", "R", "CSV Rows", GH_ParamAccess.list);
            pManager[2].Optional = true;
            // Defaults to a comma; the delimeter local in SolveInstance starts with the same
            // value, so an empty input still yields ','.
            pManager.AddTextParameter("Delimeter", "D", "Delimeter between values.", GH_ParamAccess.item, ",");
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            GH_CSVRow header = null;
            List<GH_CSVRow> rows = new List<GH_CSVRow>();
            string delimeter = ",";
            DA.GetData(0, ref name);
            DA.GetData(1, ref header);
            DA.GetDataList(2, rows);
            DA.GetData(3, ref delimeter);
            CSV csv = new CSV();
            // An empty name, including an unconnected N input, leaves the name the CSV constructor
            // gave it.
            if (name != string.Empty)
                csv.Name = name;
            // Header stays unassigned when H is unconnected, so a CSV can be built from data rows
            // alone.
            if (header != null)
                csv.Header = header.Value;
            // Unwraps each GH_CSVRow to its CSVRow in order; with no rows connected the CSV gets
            // an empty list rather than none.
            csv.Rows = rows.Select<GH_CSVRow, CSVRow>(r => r.Value).ToList<CSVRow>();
            csv.Delimeter = delimeter;
            DA.SetData(0, new GH_CSV(csv));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("CB4BC328-7EF6-46CF-978A-E35FEA4C8602");
    }
}
