/*
 * Writes a CSV object to a file in the given directory, but only while the Export toggle is true.
 * The Directory and CSV inputs are required. The optional Filename replaces the CSV's Name for
 * this export only. The component has no outputs, and its only effect is the file written by
 * Export.
 */
using Grasshopper;
using Grasshopper.Kernel;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNexGH.IO
{
    public class ExportCSV_Component : STUDIOLicensedComponent
    {
        public ExportCSV_Component() : base("Export CSV", "ExportCSV", "Export a Delimeter Separated Value file.", "RenraNex", "06_IO") { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Directory", "D", "Location to export CSV", GH_ParamAccess.item);
            pManager.AddTextParameter("Filename", "F", "Name of CSV file. Extension is optional (Default: '.csv')", GH_ParamAccess.item); pManager[1].Optional = true;
            pManager.AddParameter(new CSV_Param(), "CSV", "C", "CSV", GH_ParamAccess.item);
            // Export defaults to false, so connecting the component writes nothing until the
            // toggle is switched on.
            pManager.AddBooleanParameter("Export", "E", "Set to True to export", GH_ParamAccess.item, false); pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = string.Empty;
            string filename = string.Empty;
            GH_CSV csvGoo = null;
            bool export = false;


            if ( !DA.GetData(0, ref path) ) { return; }
            // The filename is optional. When it is not supplied, it stays empty and the CSV's own
            // Name is used below.
            DA.GetData( 1, ref filename);
            if ( !DA.GetData(2, ref csvGoo) ) { return; }
            DA.GetData(3, ref export);


            // SolveInstance runs on every recompute, so the file is written again each time
            // upstream data changes while Export stays true.
            if ( export )
            {
                // Renaming is done on the Duplicate() result rather than on csvGoo.Value, so the
                // incoming CSV object keeps its Name.
                CSV csv = csvGoo.Value.Duplicate();

                if ( filename != string.Empty ) { csv.Name = filename; }
                // Only the directory is passed. The file name comes from csv.Name, so this path is
                // expected to be a folder, not a full file path.
                csv.Export( path );
            }

        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FA9617FD-F8CE-4780-8831-BE88666E3D60");
    }
}
