/*
 * Assembles a CSV object from an optional name, an optional header row, a list of rows and a
 * delimiter, and outputs it wrapped for Grasshopper. Every input is optional, so the component
 * produces a CSV even when nothing is connected. In that case the CSV has no rows and uses a comma
 * delimiter. The rows usually come from Create CSV Row components, and the result feeds Export CSV
 * or Deconstruct CSV.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.IO
{
    public class CreateCSV_Component : STUDIOLicensedComponent
    {
        public CreateCSV_Component() : base("Create CSV", "CSV", "Create a CSV", "RenraNex", "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of CSV. Will become name of file when exported", GH_ParamAccess.item); pManager[0].Optional = true;
            pManager.AddParameter(new CSVRow_Param(), "Header", "H", "CSV Header Row", GH_ParamAccess.item); pManager[1].Optional = true;
            pManager.AddParameter(new CSVRow_Param(), "Rows", "R", "CSV Rows", GH_ParamAccess.list); pManager[2].Optional = true;
            // The "," default means the delimiter input supplies a comma when left unconnected.
            pManager.AddTextParameter("Delimeter", "D", "Delimeter between values.", GH_ParamAccess.item, ","); pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Inputs
            string name = string.Empty;
            // Stays null when no header is connected, which the null check below relies on.
            GH_CSVRow headerGoo = null;
            List<GH_CSVRow> rowsGoo = new List<GH_CSVRow>();
            // Initialised to a comma to match the parameter default, in case GetData leaves it
            // unchanged.
            string delimeter = ",";

            // Get Data
            DA.GetData(0, ref name);
            DA.GetData(1, ref headerGoo);
            DA.GetDataList(2, rowsGoo);
            DA.GetData(3, ref delimeter);


            // Prepare inputs
            CSV csv = new CSV();

            // An empty name leaves whatever Name the CSV constructor set, rather than overwriting
            // it with an empty string.
            if ( name != string.Empty ) { csv.Name = name; }
            // Without a header input, Header is left at its constructor value, so a CSV can be
            // built with data rows only.
            if ( headerGoo is not null ) { csv.Header = headerGoo.Value; }
            // Each row wrapper is unwrapped in input order. For example, three connected rows give
            // a Rows list of count 3, and no rows give an empty list.
            csv.Rows = rowsGoo.Select(r =>  r.Value).ToList();
            csv.Delimeter = delimeter;


            // Set Data
            DA.SetData(0, new GH_CSV( csv) );
        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("CB4BC328-7EF6-46CF-978A-E35FEA4C8602");
    }
}
