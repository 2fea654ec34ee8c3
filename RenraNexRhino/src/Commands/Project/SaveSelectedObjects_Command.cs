/*
 * Asks the user to pick members, builds a sub-project from the active project holding just the
 * picked objects, then asks for a file and saves that sub-project. Its name comes from the chosen
 * file name without extension, and its folder comes from the file's directory.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using STUDIO.Core.Utility.File;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Commands;
using RenraNex.Commands.Regions;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Serialization;
using RenraNexRhino.Data;

namespace RenraNexRhino.Commands.Project
{
    public class SaveSelectedObjects_Command : Command
    {
        public SaveSelectedObjects_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static SaveSelectedObjects_Command Instance
        {
            get; private set;
        }

        public override string EnglishName => "SFSaveSelectedObjects";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var prompt = "Select members to save";

            // Any selection result other than Success, such as a cancel, is returned as is and
            // nothing is built or saved.
            var result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberBindings);

            if (result != Result.Success)
                return result;


            // CreateSubProject is given the RenraNexObject of each picked binding, not the
            // bindings themselves.
            var sp = RenraNexProject.ActiveProject
            .CreateSubProject(memberBindings.Select(m => m.RenraNexObject));


            var filePath = string.Empty;

            // The sub-project is already built before this dialog; cancelling here returns Cancel
            // and the sub-project is not saved.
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

            // Example: choosing out/Part.stud names the sub-project "Part" and saves it under
            // "out".
            sp.Name = Path.GetFileNameWithoutExtension(filePath);
            var directory = Path.GetDirectoryName(filePath);
            RenraNexIO.SaveProject(sp, directory);


            return Result.Success;
        }
    }
}
