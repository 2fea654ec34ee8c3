/*
 * Shows a single button that lets the user pick one or more .stud files and imports each one as a
 * project on a background thread. The click handler raises the view model's Loading flag before it
 * shows the dialog. Exactly one path lowers it again: the handler's finally block when the dialog
 * is cancelled or setup fails, or the background task's finally block once the task has run. Work
 * from the task that touches the UI, such as switching tabs, logging errors and showing message
 * boxes, is marshalled back through Application.Instance.Invoke.
 */
using Eto.Forms;
using Eto.Drawing;
using RenraNex.UI.ViewModels;
using RenraNex.Serialization;
using RenraNex.Commands.Project;
using System;
using System.Threading.Tasks;
using RenraNex.Logging;
using RenraNex.Commands;

namespace RenraNex.UI.Components
{
    public class ImportStudFilePanel : Panel
    {
        IPlatformViewModel viewModel;
        readonly OpenFileDialog importFileDialog;

        Command importFileCommand = new Command();
        public ImportStudFilePanel(IPlatformViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;
            importFileDialog = new OpenFileDialog
            {
                Title = "Import .stud File",
                MultiSelect = true,
                Filters = { new FileFilter("Stud Files", "stud") }
            };
            importFileCommand.Executed += ImportFileButton_Click;

            var importFileButton = new Button()
            {
                Text = "Import .stud File",
                Command = importFileCommand,
                Cursor = Cursors.Pointer,
            };

            Content = new TableLayout()
            {
                Padding = 5,
                Rows =
                {
                    new TableRow(importFileButton),
                }
            };
            // Unloading detaches both handlers, so the command no longer calls into this panel.
            UnLoad += ImportStudFilePanel_UnLoad;
        }

        private void ImportStudFilePanel_UnLoad(object sender, EventArgs e)
        {
            importFileCommand.Executed -= ImportFileButton_Click;
            UnLoad -= ImportStudFilePanel_UnLoad;
        }

        private void ImportFileButton_Click(object sender, EventArgs e)
        {
            // Tracks whether the background task has taken over clearing Loading; while it is
            // false, the outer finally block clears it.
            bool importStarted = false;
            viewModel.Loading = true;
            try
            {
                if (importFileDialog.ShowDialog(ParentWindow) != DialogResult.Ok)
                {
                    // A cancelled dialog returns here, and the finally block below still clears
                    // Loading.
                    return;
                }
                Task.Run(() =>
                {
                    try
                    {
                        // Files are loaded and imported one at a time in the dialog's order. An
                        // exception from any file skips the remaining files, because the loop sits
                        // inside the try.
                        foreach (var filename in importFileDialog.Filenames)
                        {
                            var importProjectCommand = new ImportProject(RenraNexIO.LoadProject(filename));
                            CommandManager.Instance.Execute(importProjectCommand, true);
                            // After each file, switch to tab 1.
                            Application.Instance.Invoke(() =>
                            {
                                viewModel.ActiveTab = 1;
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        Application.Instance.Invoke(() =>
                        {
                            Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
                            MessageBox.Show(ex.Message, "RenraNex Error - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
                        });
                    }
                    finally
                    {
                        Application.Instance.Invoke(() =>
                        {
                            viewModel.Loading = false;
                        });
                    }

                });
                // This is reached only once the task is queued, which hands the job of resetting
                // Loading over to that task.
                importStarted = true;

            }
            catch (Exception ex)
            {
                Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
                MessageBox.Show(ex.Message, "RenraNex Error - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
            }
            finally
            {
                if (!importStarted)
                {
                    viewModel.Loading = false;
                }
            }

        }
    }
}
