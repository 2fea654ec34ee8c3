/*
 * Shows one button that asks for a folder and saves the active project there as a .stud file. The
 * click handler sets the view model's Loading flag and shows the folder dialog on the UI thread.
 * It then hands the save to a background task, which reports success or failure back through
 * Application.Instance.Invoke. The command's Executed handler is detached when the panel unloads.
 */
namespace RenraNexUI.Components;

public class ExportStudFilePanel : Panel
{
    private ViewModels.BaseViewModel viewModel;

    private readonly SelectFolderDialog exportFileDialog;

    Command exportFileCommand = new();

    public ExportStudFilePanel(ViewModels.BaseViewModel vm)
    {
        viewModel = vm;
        DataContext = viewModel;

        exportFileDialog = new SelectFolderDialog
        {
            Title = "Export .stud File",
        };

        exportFileCommand.Executed += ExportFileButton_Click;

        Button exportFileButton = new()
        {
            Text = "Export .stud File",
            Command = exportFileCommand,
            Cursor = Cursors.Pointer,
        };

        TableLayout layout = new()
        {
            Padding = 5,
            Rows = { new(exportFileButton) }
        };

        Content = layout;

        UnLoad += ExportStudFilePanel_UnLoad;
    }

    private void ExportStudFilePanel_UnLoad(object sender, EventArgs e)
    {
        exportFileCommand.Executed -= ExportFileButton_Click;
        // The unload handler removes itself too, so none of the subscriptions made in the
        // constructor remain after unload.
        UnLoad -= ExportStudFilePanel_UnLoad;
    }

    private void ExportFileButton_Click(object sender, EventArgs e)
    {
        viewModel.Loading = true;

        try
        {
            // This early return and the one below still pass through finally, so Loading is
            // cleared on every path.
            if (RenraNex.Projects.RenraNexProject.ActiveProject is null)
                return;

            DialogResult result = exportFileDialog.ShowDialog(ParentWindow);

            // Any result other than Ok, such as closing the dialog, shows this error and saves
            // nothing.
            if(result != DialogResult.Ok)
            {
                MessageBox.Show("Unable to save .stud file at the provided location", "RenraNex Error", MessageBoxType.Error);
                return;
            }

            // The save runs off the UI thread, so its exceptions are reported from the task
            // itself, and finally clears Loading before the save finishes.
            Task.Run(() =>
            {
                try
                {
                    RenraNex.Serialization.RenraNexIO.SaveProject(RenraNex.Projects.RenraNexProject.ActiveProject, exportFileDialog.Directory);

                    // This code runs on a thread-pool thread, so the message box is shown through
                    // Application.Instance.Invoke on the UI thread.
                    Application.Instance.Invoke(() =>
                        MessageBox.Show(
                            $"Project saved to: {Path.Combine(exportFileDialog.Directory, $"{viewModel.ActiveProject.Name}.stud")}",
                            "Save Successful",
                            MessageBoxType.Information));
                }
                catch (Exception ex)
                {
                    Application.Instance.Invoke(() =>
                    {
                        RenraNex.Logging.Log.Error(viewModel.ActiveProject, "D7251DA5-83EC-48B5-BD76-C713BE1D110C", ex.Message);
                        MessageBox.Show(ex.Message, "RenraNex Error - D7251DA5-83EC-48B5-BD76-C713BE1D110C", MessageBoxType.Error);
                    });
                }
            });
        }
        catch (Exception ex)
        {
            // Catches failures from the project check, the dialog or starting the task, not from
            // the save itself.
            RenraNex.Logging.Log.Error(viewModel.ActiveProject, "D7251DA5-83EC-48B5-BD76-C713BE1D110C", ex.Message);
            MessageBox.Show(ex.Message, "RenraNex Error - D7251DA5-83EC-48B5-BD76-C713BE1D110C", MessageBoxType.Error);
        }
        finally
        {
            viewModel.Loading = false;
        }
    }
}
