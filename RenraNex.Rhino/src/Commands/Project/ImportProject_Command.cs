/*
 * Picks a project file and loads it with RenraNexIO.LoadProject. The loaded project is wrapped in
 * an ImportProject command, which is returned through the out parameter rather than run here.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Project;
using RenraNex.Serialization;

namespace RenraNex.Rhino.Commands.Project
{
    public class ImportProject_Command : RenraNexRhinoCommand
    {
        public ImportProject_Command() => _instance = this;

        private static ImportProject_Command _instance;

        public static ImportProject_Command Instance => _instance;

        public override string EnglishName => "SFImportProject";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            // In a non-interactive run no dialog is shown, so LoadProject receives this empty
            // string as the path.
            string path = string.Empty;
            if (mode == RunMode.Interactive)
            {
                global::Rhino.UI.OpenFileDialog openFileDialog = new global::Rhino.UI.OpenFileDialog();
                
                openFileDialog.FileName = "Untitled.stud";
                // A false result from ShowOpenDialog means the dialog was dismissed, so the
                // command cancels before anything is loaded.
                if (openFileDialog.ShowOpenDialog() == false)
                    return Result.Cancel;

                path = openFileDialog.FileName.Trim();
            }

            var project = RenraNexIO.LoadProject(path);

            command = new ImportProject(project);

            return Result.Success;
        }
    }
}
