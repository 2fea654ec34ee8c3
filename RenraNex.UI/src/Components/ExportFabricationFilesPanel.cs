/*
 * Shows a button whose command opens a new modal fabrication export dialog on each click. The
 * click handler is attached in the constructor, detached on UnLoad and attached again on Load,
 * where removing before adding keeps a single subscription however often the panel loads.
 */
using Eto.Forms;
using System;

namespace RenraNex.UI.Components
{
    /// <summary>
    /// Panel with a single button that opens the fabrication export dialog.
    /// </summary>
    public class ExportFabricationFilesPanel : Panel
    {
        /// <summary>
        /// Holds the most recently created dialog; each click replaces it.
        /// </summary>
        private ExportFabricationFilesDialog dialog;
        private RenraNex.UI.ViewModels.IPlatformViewModel viewModel;
        Command exportFabricationFilesCommand = new Command();

        public ExportFabricationFilesPanel(RenraNex.UI.ViewModels.IPlatformViewModel vm)
        {
            this.viewModel = vm;
            DataContext = this.viewModel;

            exportFabricationFilesCommand.Executed += ExportFabricationFilesButton_Click;
            Button exportFabricationFilesButton = new Button()
            {
                Text = "Export Fabrication Files",
                Command = exportFabricationFilesCommand,
                Cursor = Cursors.Pointer
            };

            TableLayout exportFabricationFilesTable = new();
            exportFabricationFilesTable.Padding = 5;
            exportFabricationFilesTable.Rows.Add(new TableRow(exportFabricationFilesButton));

            Content = exportFabricationFilesTable;

            UnLoad += ExportFabricationFilesPanel_UnLoad;
            Load += ExportFabricationFilesPanel_Load;
        }

        private void ExportFabricationFilesPanel_Load(object sender, EventArgs e)
        {
            // Removing first matters because the constructor already attached the handler, so a
            // plain add on the first Load would make one click open two dialogs.
            exportFabricationFilesCommand.Executed -= ExportFabricationFilesButton_Click;
            exportFabricationFilesCommand.Executed += ExportFabricationFilesButton_Click;
            // The UnLoad handler removes itself when it runs, so it is added back here to fire
            // again on the next unload.
            UnLoad -= ExportFabricationFilesPanel_UnLoad;
            UnLoad += ExportFabricationFilesPanel_UnLoad;
        }

        private void ExportFabricationFilesPanel_UnLoad(object sender, EventArgs e)
        {
            exportFabricationFilesCommand.Executed -= ExportFabricationFilesButton_Click;
            UnLoad -= ExportFabricationFilesPanel_UnLoad;
        }

        private void ExportFabricationFilesButton_Click(object sender, EventArgs e)
        {
            // A fresh dialog each click, so the tree reflects the project's structures at that
            // moment.
            dialog = new ExportFabricationFilesDialog(this.viewModel);
            // The grid view must be built before showing, since the tree grid constructor only
            // fills rootItems.
            dialog.TreeGridPanel.BuildTreeGridView();
            // ShowModal blocks until the dialog closes, which the dialog does itself after a
            // successful export.
            dialog.ShowModal();
        }
    }
}
