/*
 * Panel with one button that saves the active project as a .stud file into a folder the user
 * picks. The button's command checks that a project is active, shows a folder dialog, and on Ok
 * starts the save on a background task. The task reports success or failure back on the UI thread
 * through Application.Instance.Invoke. The view model's Loading flag is raised while the handler
 * runs and cleared in its finally block. The command handler is detached when the panel unloads.
 */
using Eto.Drawing;
using Eto.Forms;
using RenraNex.Logging;
using RenraNex.Projects;
using RenraNex.Serialization;
using RenraNex.UI.Components;
using RenraNex.UI.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;

namespace RenraNex.UI.Components
{
    public class ExportStudFilePanel : Panel
    {
        private IPlatformViewModel viewModel;
        private readonly SelectFolderDialog exportFileDialog;
        Command exportFileCommand = new Command();


        public ExportStudFilePanel(IPlatformViewModel vm)
        {
            viewModel = vm;
            DataContext = viewModel;

            exportFileDialog = new SelectFolderDialog
            {
                Title = "Export .stud File"
            };

            exportFileCommand.Executed += ExportFileButton_Click;
            Button exportFileButton = new Button
            {
                Text = "Export .stud File",
                Command = exportFileCommand,
                Cursor = Cursors.Pointer
            };

            TableLayout exportStudTable = new()
            {
                Padding = 5,
                Rows ={
                    new TableRow(exportFileButton)
                }
            };

            Content = exportStudTable;

            UnLoad += ExportStudFilePanel_UnLoad;

        }

        private void ExportStudFilePanel_UnLoad(object sender, EventArgs e)
        {
            exportFileCommand.Executed -= ExportFileButton_Click;
            UnLoad -= ExportStudFilePanel_UnLoad;
        }


        private void ExportFileButton_Click(object sender, EventArgs e)
        {
            viewModel.Loading = true;
            try
            {
                // Returning here still runs the finally block, so Loading is cleared when no
                // project is open.
                if (RenraNexProject.ActiveProject == null)
                {
                    return;
                }
                if (exportFileDialog.ShowDialog(ParentWindow) == DialogResult.Ok)
                {
                    // Saving runs in the background, so Loading is cleared as soon as the task
                    // starts, not when the save ends, and save errors are reported from the
                    // task itself.
                    Task.Run(() =>
                    {
                        try
                        {
                            RenraNexIO.SaveProject(RenraNexProject.ActiveProject, exportFileDialog.Directory);
                            // Message boxes and logging are marshalled to the UI thread because
                            // this code runs on a thread-pool thread.
                            Application.Instance.Invoke(() =>
                            {
                                // The reported path is the chosen folder joined with the project
                                // name plus the .stud extension.
                                MessageBox.Show($"Project saved to: {Path.Combine(exportFileDialog.Directory, $"{viewModel.ActiveProject.Name}.stud")}", "Save Successful", MessageBoxType.Information);
                            });
                        }
                        catch (Exception ex)
                        {
                            Application.Instance.Invoke(() =>
                            {
                                Log.Error(viewModel.ActiveProject,
                                    "D7251DA5-83EC-48B5-BD76-C713BE1D110C",
                                    ex.Message);

                                MessageBox.Show(ex.Message, "RenraNex Error - D7251DA5-83EC-48B5-BD76-C713BE1D110C", MessageBoxType.Error);
                            });
                        }

                    });

                }
                else
                {
                    // Any result other than Ok, including cancelling the folder dialog, shows this
                    // error.
                    MessageBox.Show($"Unable to save .stud file at the provided location", "RenraNex Error", MessageBoxType.Error);
                }
            }
            catch (Exception ex)
            {
                // Catches errors thrown before the task starts, such as from the folder dialog.
                // Errors during the save are handled by the task's own catch, which logs the same
                // identifier string.
                Log.Error(viewModel.ActiveProject,
                    "D7251DA5-83EC-48B5-BD76-C713BE1D110C",
                    ex.Message);

                MessageBox.Show(ex.Message, "RenraNex Error - D7251DA5-83EC-48B5-BD76-C713BE1D110C", MessageBoxType.Error);
            }
            finally
            {
                viewModel.Loading = false;
            }
            
        }
    }
}
