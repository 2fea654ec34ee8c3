/*
 * Writes a CSV object to a file in a given directory when the Export toggle is true. Directory and
 * CSV are required; an optional Filename overrides the CSV's own name on a duplicate before
 * writing. With Export false, nothing happens and the component has no outputs.
 */
using Grasshopper.Kernel;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.IO
{
    public class ExportCSV_Component : STUDIOLicensedComponent
    {
        public ExportCSV_Component()
          : base("Export CSV", "ExportCSV", "Export a Delimeter Separated Value file.", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Directory", "D", "Location to export CSV", GH_ParamAccess.item);
            pManager.AddTextParameter("Filename", "F", "Name of CSV file. Extension is optional (Default: '.csv')", GH_ParamAccess.item);
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Export", "E", "Set to True to export", GH_ParamAccess.item, false);
            // Filename and Export are optional; Export defaults to false, so no file is written
            // until the toggle is set.
            pManager[1].Optional = true;
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess da)
        {
            string path = string.Empty;
            string name = string.Empty;
            GH_CSV ghCsv = null;
            bool exportCsv = false;
            // With no directory the component stops before reading anything else.
            if (!da.GetData(0, ref path))
                return;
            da.GetData(1, ref name);
            if (!da.GetData(2, ref ghCsv))
                return;
            da.GetData(3, ref exportCsv);
            // This check comes after all inputs are read, so a false toggle only skips the write.
            if (!exportCsv)
                return;
            // The name override is applied to the duplicate, not to the CSV object held by the
            // upstream component.
            STUDIO.Core.Export.CSV csv = ghCsv.Value.Duplicate();
            if (name != string.Empty)
                csv.Name = name;
            // Runs on every solve while Export is true, so each recompute with the toggle on
            // writes the file again.
            csv.Export(path);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FA9617FD-F8CE-4780-8831-BE88666E3D60");
    }
}
