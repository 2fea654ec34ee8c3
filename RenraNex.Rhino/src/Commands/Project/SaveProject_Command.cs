/*
 * Saves the active RenraNex project immediately inside RunCommand, unlike the sibling commands
 * that only build an ICommand. The chosen file path is split into a project name and a directory,
 * and the project is written to that directory by RenraNexIO.SaveProject.
 */
using Rhino.Commands;
using System;
using RenraNex.Commands;
using Rhino;
using RenraNex.Commands.Project;
using RenraNex.Projects;
using RenraNex.Serialization;

namespace RenraNex.Rhino.Commands.Project
{
    public class SaveProject_Command : Command
    {
        public SaveProject_Command() => _instance = this;

        private static SaveProject_Command _instance;

        public static SaveProject_Command Instance => _instance;

        public override string EnglishName => "SFSaveProject";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string path = string.Empty;

            // A non-interactive run skips the dialog and keeps the empty path, so both the name
            // and the directory come from an empty string.
            if (mode == RunMode.Interactive)
            {
                global::Rhino.UI.SaveFileDialog saveFileDialog = new global::Rhino.UI.SaveFileDialog();
                saveFileDialog.FileName = "RenraNexProject";
                saveFileDialog.DefaultExt = "stud";
                if (!saveFileDialog.ShowSaveDialog())
                    return Result.Cancel;

                //save the data here
                path = saveFileDialog.FileName.Trim();
            }

            var project = RenraNexProject.ActiveProject;
            // The file name without extension becomes the project's Name, and only the directory
            // is passed to SaveProject. For example, "work/House.stud" gives the Name "House" and
            // the directory "work".
            project.Name = System.IO.Path.GetFileNameWithoutExtension(path);
            var directoryPath = System.IO.Path.GetDirectoryName(path);
            RenraNexIO.SaveProject(project, directoryPath);

            return Result.Success;
        }
    }
}
