/*
 * Grasshopper component that writes a list of layout setups into one PDF file when its Export
 * toggle is true. It has no outputs. SolveInstance creates the target folder if needed, asks each
 * setup to add itself to a single FilePdf in list order, and writes the file once at the end.
 */
using Grasshopper.Kernel;
using Rhino.FileIO;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using STUDIO.Core.Drawings;
using STUDIO.RhinoCommon.Drawings;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RenraNexGH.Drawing.IO
{
    public class ExportPDF_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public ExportPDF_Component() : base("Export PDF", "PDF", "Save a PDF", "RenraNex.Drawings", "IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path to save PDF", GH_ParamAccess.item);
            pManager.AddParameter(new LayoutSetup_Param(),"LayoutSetups", "LS", "Layout Setups to export", GH_ParamAccess.list);
            // False by default, so nothing is written until the toggle is switched on. While it
            // stays true, every new solution rewrites the file.
            pManager.AddBooleanParameter("Export", "E", "True to export", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = string.Empty;
            List<GH_LayoutSetup> setups = new List<GH_LayoutSetup>();
            bool exp = false;

            if (!DA.GetData(0, ref path))
                return;
            if(!DA.GetDataList(1, setups))
                return;
            DA.GetData(2, ref exp);

            if (exp)
            {
                string dir = Path.GetDirectoryName(path);
                // Creates the missing parent folder so Write has a directory to write into.
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                var pdf = FilePdf.Create();
                // Every setup is added to the same document, one after another in list order.
                foreach (var s in setups)
                {
                    s.Value.AddToPDF(pdf);
                }
                pdf.Write(path);
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("44F3F8F4-E7D7-4AFC-80CB-617E85E865E7");
    }
}
