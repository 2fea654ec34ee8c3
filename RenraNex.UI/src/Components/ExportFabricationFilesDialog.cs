/*
 * Modal dialog that lets the user tick whole structures or single assemblies in an
 * ExportFabricationFilesTreeGrid and export them as fabrication files to a chosen folder. The
 * Export button's command asks for a folder, walks the tree's root items to collect the ticked
 * structures and assemblies, and hands them to FabExport with options built from that folder. The
 * view model's Loading flag is raised for the whole run. Any exception is logged and shown before
 * the flag is cleared.
 */
using RenraNex.Assemblies;
using RenraNex.IO.Export;
using RenraNex.Logging;
using RenraNex.Serialization;
using RenraNex.Structures;
using RenraNex.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using Eto.Drawing;
using Eto.Forms;

namespace RenraNex.UI.Components
{
    public class ExportFabricationFilesDialog : Dialog
    {
        public ExportFabricationFilesTreeGrid TreeGridPanel { get; set; }
        public Button ExportFilesButton { get; set; }
        public SelectFolderDialog ExportFileDialog { get; set; }
        public IPlatformViewModel ViewModel { get; set; }


        public ExportFabricationFilesDialog(IPlatformViewModel viewModel)
        {
            ViewModel = viewModel;
            TreeGridPanel = new ExportFabricationFilesTreeGrid(viewModel);
            Title = $"Export Fabrication Files";
            Resizable =true;
            int dialogHeight = 300;
            int dialogWidth = 500;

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

            TableLayout exportFabricationFilesLayout = new()
            {
                Height = dialogHeight,
                Width = dialogWidth,
                Spacing = new Size(5, 5),
                Padding = 5
            };

            // A TreeGridControlPanel bound to the same tree sits above it. Only the tree row has
            // ScaleHeight, so it takes the spare height when the dialog is resized.
            exportFabricationFilesLayout.Rows.Add(
                new TreeGridControlPanel(viewModel, TreeGridPanel));
            exportFabricationFilesLayout.Rows.Add(
                new TableRow(new TableCell(TreeGridPanel))
                {
                    ScaleHeight = true
                });


            exportFabricationFilesLayout.Rows.Add(ExportFilesButton);

            Content = exportFabricationFilesLayout;
            // Centres the dialog on the primary screen, e.g. on 1920 by 1080 X = 960 - 250 = 710
            // and Y = 540 - 150 = 390.
            Location = new Point()
            {
                X = (int)Math.Round(Screen.PrimaryScreen.Bounds.Width / 2f - (dialogWidth / 2.0f)),
                Y = (int)Math.Round(Screen.PrimaryScreen.Bounds.Height / 2f - (dialogHeight / 2.0f))
            };
        }

        private void ExportFilesCommand_Executed(object sender, EventArgs e)
        {
            ViewModel.Loading = true;
            try
            {
                // Nothing is exported unless the folder dialog closes with Ok.
                if (ExportFileDialog.ShowDialog(ParentWindow) == DialogResult.Ok)
                {
                    var assembliesToExport = new List<IAssembly>();
                    foreach (TreeGridItem structureNode in TreeGridPanel.rootItems)
                    {
                        // Tags hold the Guids set when the tree was built. Column 1 holds the
                        // checkbox value, and a null or non-bool value counts as unticked.
                        var structureId = (Guid)structureNode.Tag;
                        var structure = ViewModel.ActiveProject.Structures.Get(structureId);

                        // A ticked structure is exported whole as one IAssembly and its children
                        // are skipped, so its assemblies are not added a second time.
                        if ((structureNode.Values[1] as bool?).GetValueOrDefault())
                        {
                            assembliesToExport.Add(structure);
                            continue;
                        }
                        foreach (TreeGridItem child in structureNode.Children)
                        {

                            if ((child.Values[1] as bool?).GetValueOrDefault())
                            {
                                var assemblyId = (Guid)child.Tag;
                                var assembly = structure.Assemblies.Get(assemblyId);
                                assembliesToExport.Add(assembly);
                            }
                        }
                    }

                    var fabOptions = new FabExportOptions(ExportFileDialog.Directory);

                    var fabExporter = FabExport.FromAssemblies(assembliesToExport, fabOptions);
                    fabExporter.Export();


                    MessageBox.Show($"Selected Assemblies Exported To: {ExportFileDialog.Directory}", "Save Successful", MessageBoxType.Information);
                    // The dialog closes only after a successful export; when an exception is
                    // caught it stays open.
                    Close();
                }

            }
            catch (Exception exception)
            {
                Log.Error(ViewModel.ActiveProject,
                    "440B2440-A416-470F-B3F2-A8B50EE58F2D",
                    exception.Message);

                MessageBox.Show(exception.Message, "RenraNex Error - 440B2440-A416-470F-B3F2-A8B50EE58F2D", MessageBoxType.Error);
            }
            ViewModel.Loading = false;

        }
    }
}
