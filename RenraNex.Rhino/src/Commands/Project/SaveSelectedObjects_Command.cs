/*
 * Saves the selected members as a separate project. A sub-project holding only the chosen members
 * is built from the active project, named after the file the user picks, and written to that
 * file's folder. Unlike the other commands, it derives from Command and does its work directly in
 * RunCommand instead of returning an ICommand.
 */
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Serialization;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using RenraNex.Commands.Structures;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using Curve = Rhino.Geometry.Curve;
using RenraNex.Rhino.Data;
using System.IO;

namespace RenraNex.Rhino.Commands.Project
{
  public class SaveSelectedObjects_Command : Command
  {
    public SaveSelectedObjects_Command()
    {
      Instance = this;
    }

    public static SaveSelectedObjects_Command Instance { get; private set; }
    public override string EnglishName => "SFSaveSelectedObjects";
    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      // Get the members
      string prompt = "Select members to save";
      Result getResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<RenraNex.Members.Member, CurveObject, MemberData>> members);

      if (getResult != Result.Success)
        return getResult;

      // The sub-project is built before the dialog appears, so cancelling simply discards it.
      RenraNexProject project = RenraNexProject.ActiveProject.CreateSubProject(members.Select(m => m.RenraNexObject));


      // Save
      string saveFilename = string.Empty;
      if (mode == RunMode.Interactive)
      {
        // The dialog suggests "RenraNexProject" as the name and "stud" as the extension.
        var dialog = new SaveFileDialog() { FileName = "RenraNexProject", DefaultExt = "stud"};

        if (!dialog.ShowSaveDialog())
          return Result.Cancel;

        saveFilename = dialog.FileName.Trim();
      }

      // For example, choosing jobs/Tower.stud gives the project name Tower and the folder jobs;
      // SaveProject receives only the folder, not the full path.
      project.Name = Path.GetFileNameWithoutExtension(saveFilename);
      var folder = Path.GetDirectoryName(saveFilename);

      RenraNexIO.SaveProject(project, folder);


      return Result.Success;

    }
  }
}
