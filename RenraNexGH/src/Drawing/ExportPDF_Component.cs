/*
 * Grasshopper component that writes a list of layout setups into one PDF file when its Export
 * input is true. SolveInstance reads the path and the setups, and stops without a message if
 * either is missing. It then creates the target folder if needed, lets each setup add itself to a
 * single FilePdf in list order, and writes the file once. There are no outputs; the only effect is
 * the file on disk.
 */
using Grasshopper.Kernel;
using Rhino.FileIO;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenraNexGH.Drawing
{
    public class ExportPDF_Component : STUDIOLicensedComponent
    {
        public ExportPDF_Component() : base("Export PDF", "PDF", "Save a PDF", "RenraNex", "07_Drawing")
        {

        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path to save PDF", GH_ParamAccess.item);
            pManager.AddParameter(new LayoutSetup_Param(), "LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.list);
            // Export defaults to false, so nothing is written until a user sets it. Every solve
            // that runs while it is true writes the file again.
            pManager.AddBooleanParameter("Export", "E", "True to export", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
           
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = string.Empty;
            List<GH_LayoutSetup> ghLayoutSetups = new List<GH_LayoutSetup>();
            bool export = false;

            if (!DA.GetData(0, ref path)) { return; }
            if (!DA.GetDataList(1, ghLayoutSetups)) { return; }
            // The return value is ignored because the default of false already covers an unset
            // input.
            DA.GetData(2, ref export);

            if (export)
            {
                string directory = Path.GetDirectoryName(path);

                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                FilePdf pdf = FilePdf.Create();

                // Setups are added in the order of the input list, and that order is the order
                // they go into the document.
                foreach (GH_LayoutSetup ghLayoutSetup in ghLayoutSetups)
                {
                    ghLayoutSetup.Value.AddToPDF(pdf);
                }

                pdf.Write(path);
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("44F3F8F4-E7D7-4AFC-80CB-617E85E865E7"); }
        }
    }
}
