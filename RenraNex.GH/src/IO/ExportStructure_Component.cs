/*
 * Turns a member tree into fabrication export data grouped at a chosen level, optionally writing
 * it to disk. Export options are built from the path and three naming patterns, and
 * FabExport.FromTree produces the data on every solve. Files are written only when Export is true
 * and a path is given; the directory is created if needed. The data is always output, with CSV
 * items passed on as CSV objects and the rest as strings.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export;
using STUDIO.GH.Components;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RenraNex.GH.IO
{
    public class ExportStructure_Component : STUDIOLicensedComponent
    {
        public ExportStructure_Component()
          : base("Export For Fabrication", "Export", "Export members for fabrication", "RenraNex", "06_IO")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only the member tree is required; every other input is optional.
            pManager.AddParameter(new MemberTree_Param() , "Member Tree", "M", "Member Tree", GH_ParamAccess.item);
            pManager.AddTextParameter("Path", "P", "Path to export to", GH_ParamAccess.item);
            pManager.AddTextParameter("Level", "L", "Level at which to group members for export", GH_ParamAccess.item);
            pManager.AddTextParameter("Item Pattern", "I", "Item Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item);
            pManager.AddTextParameter("Group Pattern", "G", "Group Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item);
            pManager.AddTextParameter("File Name Pattern", "F", "File Name Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Export", "E", "Export Structure", GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Exportable Data", "D", "Exportable Data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts as a new wrapper, replaced by GetData when a tree arrives.
            GH_MemberTree memberTree = new GH_MemberTree();
            string path = string.Empty;
            string levelName = null;
            string itemPattern = null;
            string groupPattern = null;
            string filePathPattern = null;
            bool export = false;
            // No member tree means no export data and no output.
            if (!DA.GetData(0, ref memberTree))
                return;
            DA.GetData(1, ref path);
            DA.GetData(2, ref levelName);
            DA.GetData(3, ref itemPattern);
            DA.GetData(4, ref groupPattern);
            DA.GetData(5, ref filePathPattern);
            // Export has no registered default, so an unset input leaves it false.
            DA.GetData(6, ref export);
            // The path is handed to the options even when empty, so the data can be built and
            // previewed without a target folder.
            FabExportOptions options = new FabExportOptions(path);
            // Each pattern is assigned only when supplied, keeping the FabExportOptions default
            // otherwise.
            if (itemPattern != null)
                options.ItemPattern = itemPattern;
            if (groupPattern != null)
                options.GroupPattern = groupPattern;
            if (filePathPattern != null)
                options.FilePathPattern = filePathPattern;
            // A null levelName, left when L is unset, is passed through as is.
            FabExport fabExport = FabExport.FromTree(memberTree.Value, options, levelName);
            if (export)
            {
                // An empty path with Export true raises an error and returns before any output is
                // set, so the data preview disappears too.
                if(path == string.Empty)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No Path for export was provided.");
                    return;
                }
                // Creates missing folders in the path before writing.
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                fabExport.Export();
            }
            // Output mixes types: CSV data stays a GH_CSV so CSV components downstream can take it
            // apart.
            List<object> objectList = new List<object>();
            foreach (var datum in fabExport.Data)
            {
                if (datum is STUDIO.Core.Export.CSV csv)
                {
                    objectList.Add(new GH_CSV(csv));
                    continue;
                }
                // Any other kind of data is output as its export string.
                objectList.Add(datum.GetExportDataString());
            }
            DA.SetDataList(0, objectList);
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("118f7a86-2d90-467d-abc4-972e7c1c83f3");
    }
}
