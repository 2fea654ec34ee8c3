/*
 * Holds a single button that opens the fabrication-file export dialog as a modal window. Each
 * click builds a fresh dialog, builds its tree grid view and shows it, so the listing reflects the
 * project at click time. Load and UnLoad attach and detach the click handler so that each click
 * opens one dialog across repeated loads.
 */
using RenraNex;
using STUDIO.Auth;
using System;
using RenraNex.Computation;
using STUDIO.Core;
using STUDIO.Core.Network;
using STUDIO.Core.Utility;
using Eto.Forms;
using Binding = Eto.Forms.Binding;
using System.Linq.Expressions;
using RenraNexUI.ViewModels;
using STUDIO.Core.Network.Events;
using RenraNex.Projects;
using RenraNexUI.Dialogs;
using Eto.Drawing;
using STUDIO.Core.Utility.Models;

namespace RenraNexUI.Components
{
    public class ExportFabricationFilesPanel : Panel
    {
        ExportFabricationFilesDialog dialog;
        Command exportFabricationFilesCommand = new Command();
        BaseViewModel viewModel { get; set; }
        public ExportFabricationFilesPanel(BaseViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;
            exportFabricationFilesCommand.Executed += ExportFabricationFilesButton_Click;
            var exportFilesButton = new Button()
            {
                Text = "Export Fabrication Files",
                Command = exportFabricationFilesCommand,
                Cursor = Cursors.Pointer
            };

            TableLayout tableLayout = new TableLayout
            {
                Padding = 5,
                Rows =
                {
                    new TableRow(exportFilesButton),
                }
            };

            Content = tableLayout;
            UnLoad += ExportFabricationFilesPanel_UnLoad;
            Load += ExportFabricationFilesPanel_Load;
            
        }

        private void ExportFabricationFilesPanel_Load(object? sender, EventArgs e)
        {
            // Removing before adding keeps exactly one subscription, even though the constructor
            // already attached the handler before the first Load.
            exportFabricationFilesCommand.Executed -= ExportFabricationFilesButton_Click;
            exportFabricationFilesCommand.Executed += ExportFabricationFilesButton_Click;
            UnLoad -= ExportFabricationFilesPanel_UnLoad;
            UnLoad += ExportFabricationFilesPanel_UnLoad;
        }

        private void ExportFabricationFilesPanel_UnLoad(object? sender, EventArgs e)
        {
            // Detaches the click handler and this handler itself; Load re-attaches both the next
            // time the panel is loaded.
            exportFabricationFilesCommand.Executed -= ExportFabricationFilesButton_Click;
            UnLoad -= ExportFabricationFilesPanel_UnLoad;
        }

        private void ExportFabricationFilesButton_Click(object? sender, EventArgs e)
        {
            dialog = new ExportFabricationFilesDialog(viewModel);
            // The tree grid view must exist before ShowModal, because the dialog constructor only
            // fills the rows.
            dialog.TreeGridPanel.BuildTreeGridView();
            dialog.ShowModal();
        }

        
    }
}
