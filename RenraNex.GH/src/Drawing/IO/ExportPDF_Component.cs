/*
 * Writes layout setups into one PDF file. It only does so while the Export flag is true, and it
 * has no outputs. The target folder is created when it does not exist. Each setup then adds itself
 * to a single FilePdf, which is written to the given path.
 */
using Grasshopper.Kernel;
using Rhino;
using RenraNex.GH.Core.Resources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace RenraNex.GH.Drawing.IO
{
    public class ExportPDF_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public ExportPDF_Component()
           : base("Export PDF", "PDF", "Save a PDF", "RenraNex.Drawings", "IO")
        { }

        public override GH_Exposure Exposure => GH_Exposure.primary;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path to save PDF", GH_ParamAccess.item);
            pManager.AddParameter(new STUDIO.GH.Params.LayoutSetup_Param(), "LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Export", "E", "True to export", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// No outputs; the component acts only through the file it writes.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = string.Empty;
            List<STUDIO.GH.Params.GH_LayoutSetup> setupGoos = new List<STUDIO.GH.Params.GH_LayoutSetup>();
            bool export = false;

            if (!DA.GetData(0, ref path)) return;
            if (!DA.GetDataList(1, setupGoos)) return;
            DA.GetData(2, ref export);

            // Nothing is written while Export is false. Every solve with Export true writes the
            // file again.
            if (export)
            {
                // The directory part of the path is created first, so a new folder can be the
                // target.
                string directory = Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);

                global::Rhino.FileIO.FilePdf pDoc = global::Rhino.FileIO.FilePdf.Create();
                // All setups go into the same document in the order of the input list.
                foreach (var goo in setupGoos)
                    goo.Value.AddToPDF(pDoc);
                pDoc.Write(path);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("44F3F8F4-E7D7-4AFC-80CB-617E85E865E7");
    }
}
