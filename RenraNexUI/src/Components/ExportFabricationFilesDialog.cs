/*
 * Lists the active project's structures and their assemblies with export checkboxes and, on
 * Export, writes the checked ones to a chosen folder through AssemblyExport. The tree grid
 * supplies the rows: column 1 of each item holds the checked flag, and the Tag holds the id used
 * to look the object up again in the project. The view model's Loading flag is raised for the
 * export and lowered on cancel, success and failure. On success the dialog closes; on failure it
 * stays open after the error is shown.
 */
using RenraNex.Analysis.PointLoads;
using RenraNex.Analysis;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Commands.Regions;
using RenraNex.Doables.Erectables;
using RenraNex.Materials;
using RenraNex.Materials.Psls.Sections;
using RenraNex.Members;
using RenraNex.Primitives;
using RenraNex.Primitives.Connections;
using RenraNex.Primitives.Members;
using RenraNex.Primitives.Plate;
using RenraNex.Primitives.Structures;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using RenraNex.Structures.Connections;
using RenraNex.Structures.Erectables;
using RenraNex.Structures.Loads;
using RenraNex.Structures.Materials;
using RenraNex.Structures.Plate;
using RenraNex.Structures.Systems;
using RenraNexUI.ViewModels;
using STUDIO.Core;
using STUDIO.Core.Network;
using STUDIO.Core.Utility;
using STUDIO.Core.Utility.Models;
using System;
using System.Collections.Generic;
using Eto.Forms;
using Binding = Eto.Forms.Binding;
using Eto.Drawing;
using RenraNexUI.Dialogs;
using System.Text.Json;
using RenraNex.Export;
using GroupBox = Eto.Forms.GroupBox;
using RenraNex.Logging;

namespace RenraNexUI.Components
{
    public class ExportFabricationFilesDialog : Dialog
    {
        public ExportFabricationFilesTreeGrid TreeGridPanel { get; set; }
        public Button ExportFilesButton { get; set; }
        public SelectFolderDialog ExportFileDialog { get; set; }
        public BaseViewModel ViewModel { get; set; }

        public ExportFabricationFilesDialog(BaseViewModel viewModel)
        {

            ViewModel = viewModel;
            // The tree grid's rows are filled here, but its view is built by BuildTreeGridView,
            // which ExportFabricationFilesPanel calls before showing the dialog.
            TreeGridPanel = new ExportFabricationFilesTreeGrid(viewModel);
            Title = "Export Fabrication Files";
            Resizable = true;

            var height = 300;
            var width = 500;
            
            var exportFilesCommand = new Command();
            exportFilesCommand.Executed += ExportFilesCommand_Executed;
            ExportFilesButton = new Button()
            {
                Text = "Export",
                Command = exportFilesCommand,
                Cursor = Cursors.Pointer
            };

            ExportFileDialog = new SelectFolderDialog
            {
                Title = "Export Fabrication Files"
            };

            TableLayout tableLayout = new TableLayout
            {
                Height = height,
                Width = width,
                Spacing = new Size(5, 5),
                Padding = 5,
                Rows =
                {
                    new TreeGridControlPanel(viewModel, TreeGridPanel),
                    new TableRow(TreeGridPanel) { ScaleHeight = true},
                    ExportFilesButton
                    
                }
            };

            Content = tableLayout;
            // Centres the dialog on the primary screen from the fixed size. On a 1920x1080 screen,
            // X = round(960 − 250) = 710 and Y = round(540 − 150) = 390.
            Location = new Point
            {
                X = (int)Math.Round(Screen.PrimaryScreen.Bounds.Width / 2f - width / 2),
                Y = (int)Math.Round(Screen.PrimaryScreen.Bounds.Height / 2f - height / 2)
            };

        }

        private void ExportFilesCommand_Executed(object? sender, EventArgs e)
        {
            ViewModel.Loading = true;
            try
            {
                var result = ExportFileDialog.ShowDialog(ParentWindow);
                // Cancelling the folder picker leaves the dialog open and clears Loading before
                // returning.
                if (result != DialogResult.Ok)
                {
                    ViewModel.Loading = false;
                    return;
                }

                var assembliesToExport = new List<IAssembly>();

                var rootCollection = TreeGridPanel.rootItems;

                foreach (TreeGridItem structureNode in rootCollection)
                {
                    var id = (Guid)structureNode.Tag;
                    var structure = ViewModel.ActiveProject.Structures.Get(id);

                    // Column 1 is the export flag; a missing or non-bool value becomes null and
                    // counts as unchecked.
                    var isAsmSelected = (structureNode.Values)[1] as bool?;

                    // A checked structure is exported whole and its children are not examined, so
                    // their own flags do not matter.
                    if (isAsmSelected == true)
                    {
                        assembliesToExport.Add(structure);
                    }
                    else //Structure is not selected for export, check if any of its assemblies are selected
                    {
                        foreach (TreeGridItem frame in structureNode.Children)
                        {
                            isAsmSelected = (frame.Values)[1] as bool?;
                            if (isAsmSelected == true)
                            {
                                var frameId = (Guid)frame.Tag;
                                // Frames are resolved through their structure by the id stored in
                                // the row's Tag.
                                var frameObject = structure.Assemblies.Get(frameId);

                                assembliesToExport.Add(frameObject);
                            }
                            
                        }
                    }

                }

                // Runs once the whole tree has been scanned, with the folder chosen above.
                var export = new AssemblyExport(assembliesToExport, ExportFileDialog.Directory);
                export.Export();

                MessageBox.Show("Selected Assemblies Exported To: " + ExportFileDialog.Directory, "Save Successful", MessageBoxType.Information);
                // Only the success path closes the dialog; Loading is still cleared below once
                // Close returns.
                Close();

            }
            catch(Exception exc)
            {
                // Errors are logged against the active project under a fixed code and shown,
                // leaving the dialog open for another try.
                Log.Error(ViewModel.ActiveProject, "440B2440-A416-470F-B3F2-A8B50EE58F2D", exc.Message);
                MessageBox.Show(exc.Message, "RenraNex Error - 440B2440-A416-470F-B3F2-A8B50EE58F2D", MessageBoxType.Error);
            }
            ViewModel.Loading = false;

        }
    }

}
