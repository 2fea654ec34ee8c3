/*
 * Saves the active project straight away, since this command derives from Command rather than
 * building an ICommand. The project is renamed after the chosen file and written into that file's
 * folder.
 */
using System.IO;
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using RenraNex.Projects;
using RenraNex.Serialization;
using STUDIO.Core.Utility.File;

namespace RenraNexRhino.Commands.Project
{
    public class SaveProject_Command : Command
    {
        static SaveProject_Command _instance;
        public SaveProject_Command()
        {
            _instance = this;
        }

        ///<summary>The only instance of the SaveProject_Command command.</summary>
        public static SaveProject_Command Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "SFSaveProject";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var filePath = string.Empty;

            if (mode == RunMode.Interactive)
            {
                var saveFile = new SaveFileDialog
                {
                    FileName = "RenraNexProject",
                    DefaultExt = "stud"
            };

                if (!saveFile.ShowSaveDialog()) return Result.Cancel;
                filePath = saveFile.FileName.Trim();
            }

            var project = RenraNexProject.ActiveProject;
            // The active project itself is renamed before saving, so the new name stays on it
            // after the command. Example: choosing plans/House.stud sets Name to "House" and
            // passes "plans" as the directory; the extension is not passed to SaveProject.
            project.Name = Path.GetFileNameWithoutExtension(filePath);
            var directory = Path.GetDirectoryName(filePath);
            RenraNexIO.SaveProject(project, directory);


            return Result.Success;
        }
    }

}
