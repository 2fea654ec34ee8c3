/*
 * Adds an import button whose Command opens a multi-select dialog filtered to .stud files. After
 * the user confirms, the handler sets the view model's Loading flag and hands the chosen files to
 * a background task. That task loads and imports each file in turn and sends UI work, such as the
 * tab switch and error dialogs, back to the UI thread through Application.Instance.Invoke. Loading
 * is cleared exactly once, either by the task when it finishes or by the handler's finally block
 * when no task was started.
 */
namespace RenraNexUI.Components;

/// <summary>
/// Loads one or more .stud files and imports each one as an undoable command on a worker thread.
/// </summary>
public class ImportStudFilePanel : Panel
{
    private ViewModels.BaseViewModel viewModel;

    private readonly OpenFileDialog importFileDialog;

    /// <summary>
    /// The Executed handler is attached in the constructor and removed again in the UnLoad handler.
    /// </summary>
    Command importFileCommand = new();

    public ImportStudFilePanel(ViewModels.BaseViewModel vm)
    {
        viewModel = vm;
        DataContext = viewModel;

        importFileDialog = new OpenFileDialog
        {
            Title = "Import .stud File",
            MultiSelect = true
        };

        importFileDialog.Filters.Add(new FileFilter("Stud Files", "stud"));

        importFileCommand.Executed += ImportFileButton_Click;

        Button importFileButton = new()
        {
            Text = "Import .stud File",
            Command = importFileCommand,
            Cursor = Cursors.Pointer,
        };

        TableLayout layout = new()
        {
            Padding = 5,
            Rows = { new(importFileButton) }
        };

        Content = layout;

        UnLoad += ImportStudFilePanel_UnLoad;
    }

    private void ImportStudFilePanel_UnLoad(object sender, EventArgs e)
    {
        importFileCommand.Executed -= ImportFileButton_Click;
        UnLoad -= ImportStudFilePanel_UnLoad;
    }

    private void ImportFileButton_Click(object sender, EventArgs e)
    {
        // This flag becomes true only after Task.Run returns. From then on the task owns clearing
        // Loading, so the finally block leaves it alone.
        bool importStarted = false;
        viewModel.Loading = true;

        try
        {
            // This blocks the UI thread. A cancelled dialog returns early, and the finally block
            // then clears Loading.
            DialogResult result = importFileDialog.ShowDialog(ParentWindow);

            if (result != DialogResult.Ok)
                return;

            // The task clears Loading once every file is done. A file that fails inside the task
            // is reported from the task itself.
            Task.Run(() =>
            {
                // Files are handled one at a time, in the order the dialog returns them. A file
                // that fails is logged, and the loop moves on to the next file.
                foreach (string file in importFileDialog.Filenames)
                {
                    try
                    {
                    RenraNex.Projects.RenraNexProject project = RenraNex.Serialization.RenraNexIO.LoadProject(file);

                    RenraNex.Commands.Project.ImportProject command = new(project);

                    RenraNex.Commands.CommandManager.Instance.Execute(command, true);

                    // Runs once per imported file and switches to tab 1, which shows the imported
                    // content.
                    Application.Instance.Invoke(() =>
                    {
                        viewModel.ActiveTab = 1;
                    });
                    }
                    catch (Exception ex)
                    {
                        Application.Instance.Invoke(() =>
                        {
                            RenraNex.Logging.Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
                            MessageBox.Show(ex.Message, "RenraNex Error - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
                        });
                    }
                }
                // This runs after the loop ends, even if every file failed.
                Application.Instance.Invoke(() => viewModel.Loading = false);
            });
            importStarted = true;
        }
        catch (Exception ex)
        {
            // This catches failures before the task starts, such as errors from the dialog or from
            // Task.Run. It reports them with the same code as a failed file.
            RenraNex.Logging.Log.Error(viewModel.ActiveProject, "B220E099-771E-4342-88D4-E349E461A293", ex.Message);
            MessageBox.Show(ex.Message, "RenraNex Error - B220E099-771E-4342-88D4-E349E461A293", MessageBoxType.Error);
        }
        finally
        {
            if (!importStarted)
                viewModel.Loading = false;
        }
    }
}
