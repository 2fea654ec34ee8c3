/*
 * Shows an open-file dialog in interactive runs, loads the chosen file with
 * RenraNexIO.LoadProject, and returns an ImportProject command built from the loaded project
 * through the out parameter for the base class to run. Cancelling the dialog returns Cancel and
 * leaves the command null.
 */
using System;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using RenraNex.Commands;
using RenraNex.Serialization;

namespace RenraNexRhino.Commands.Project
{
    public class ImportProject_Command : RenraNexRhinoCommand
    {
        static ImportProject_Command _instance;
        public ImportProject_Command()
        {
            _instance = this;
        }

        ///<summary>The only instance of the ImportProject_Command command.</summary>
        public static ImportProject_Command Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "SFImportProject";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            var filePath = string.Empty;

            if (mode == RunMode.Interactive)
            {
                var saveFile = new OpenFileDialog
                {
                    FileName = "Untitled.stud"
                };

                // Only the interactive path sets filePath; the trimmed dialog name is what gets
                // loaded.
                if (!saveFile.ShowOpenDialog()) return Result.Cancel;
                filePath = saveFile.FileName.Trim();
            }


            var project = RenraNexIO.LoadProject(filePath);





            command = new RenraNex.Commands.Project.ImportProject(project);


            return Result.Success;
        }
    }
}
