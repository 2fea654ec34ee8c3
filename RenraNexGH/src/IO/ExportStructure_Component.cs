/*
 * Builds a fabrication export from a member tree and, when Export is true, writes it to disk under
 * the given path. The tree, the optional grouping level and three optional naming patterns go into
 * a FabExportOptions and then FabExport.FromTree. The export data is computed on every solve,
 * whether or not Export is set. It is output as a list, so results can be checked before anything
 * is written. CSV entries are output as CSV items that other components in this group can use, and
 * every other entry is output as its export string.
 */
using Grasshopper;
using Grasshopper.Kernel;
using STUDIO.Core.DataStructures;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.Export;
using STUDIO.GH.Components;
using RenraNex.Debugging;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.IO.Export;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace RenraNexGH.IO
{
    public class ExportStructure_Component : STUDIOLicensedComponent
    {
        public ExportStructure_Component() : base("Export For Fabrication", "Export", "Export members for fabrication", "RenraNex", "06_IO") { }

        /// <summary>
        /// Primary exposure puts this component in the first section of the IO panel, ahead of the
        /// CSV tools.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new MemberTree_Param(), "Member Tree", "M", "Member Tree", GH_ParamAccess.item);
            pManager.AddTextParameter("Path", "P", "Path to export to", GH_ParamAccess.item); pManager[1].Optional = true;
            pManager.AddTextParameter("Level", "L", "Level at which to group members for export", GH_ParamAccess.item); pManager[2].Optional = true;
            pManager.AddTextParameter("Item Pattern", "I", "Item Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item); pManager[3].Optional = true;
            pManager.AddTextParameter("Group Pattern", "G", "Group Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item); pManager[4].Optional = true;
            pManager.AddTextParameter("File Name Pattern", "F", "File Name Pattern. Can use variables {Member}, {Assembly}, {Structure}, {MemberType}, {Machine}.", GH_ParamAccess.item); pManager[5].Optional = true;
            // No default is registered, so an unconnected toggle leaves the local false and
            // nothing is written.
            pManager.AddBooleanParameter("Export", "E", "Export Structure", GH_ParamAccess.item); pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Exportable Data", "D", "Exportable Data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts as an empty wrapper, but it is replaced by the input, because the method
            // returns when GetData fails.
            GH_MemberTree membersGoo = new GH_MemberTree();
            string path = string.Empty;
            // The level and the patterns stay null when not supplied, and the null checks below
            // rely on that. It lets FabExportOptions keep its own defaults instead of receiving
            // empty strings.
            string? level = null;
            string? itemPattern = null;
            string? groupPattern = null;
            string? fileNamePattern = null;
            bool export = false;

            if ( !DA.GetData(0, ref membersGoo) ) { return; }
            // Path is optional for previewing, but an empty path is rejected further down when
            // Export is true.
            DA.GetData(1, ref path);
            DA.GetData(2, ref level);
            DA.GetData(3, ref itemPattern);
            DA.GetData(4, ref groupPattern);
            DA.GetData(5, ref fileNamePattern);
            DA.GetData(6, ref export);

            
            // The options are created with the path even when it is empty, because FromTree still
            // needs them to produce preview data.
            FabExportOptions options = new FabExportOptions( path );
            if (itemPattern != null) { options.ItemPattern = itemPattern; }
            if (groupPattern != null) { options.GroupPattern = groupPattern; }
            // The File Name Pattern input is stored as FilePathPattern.
            if (fileNamePattern != null) { options.FilePathPattern = fileNamePattern; }

            // The level is passed separately from the options and may be null when no grouping
            // level was given.
            FabExport fabExport = FabExport.FromTree( membersGoo.Value, options, level );

            if (export)
            {
                // This check runs only when exporting, so a missing path blocks writing but not
                // preview. The early return also leaves the Data output unset for this solve.
                if ( path == string.Empty) 
                { 
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No Path for export was provided.");
                    return;
                }

                // The target directory is created if needed, so Export can write into a folder
                // that does not exist yet.
                if ( !Directory.Exists(path) ) { Directory.CreateDirectory(path); }

                fabExport.Export();
            }

            // Set Data
            List<object> data = new List<object>();

            // The output is built from fabExport.Data after any export, so it reflects exactly
            // what was or would be written.
            foreach (IExportableData exportData in fabExport.Data)
            {
                // CSV entries are wrapped as GH_CSV so they stay structured and can go into
                // Deconstruct CSV or Export CSV. Every other kind of entry is flattened to text.
                if (exportData is CSV csv)
                {
                    data.Add(new GH_CSV( csv ));
                }
                else
                {
                    data.Add(exportData.GetExportDataString());
                }

            }
            DA.SetDataList(0, data);


        }


        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("118f7a86-2d90-467d-abc4-972e7c1c83f3");
    }
}
