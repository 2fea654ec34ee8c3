/*
 * Base for plugin commands that need a signed-in session. RunCommand fails at once without
 * authentication, asks the subclass to build an ICommand through CreateCommand, and registers any
 * successfully built command with the control mode service. ExecuteCommand runs the same path in
 * scripted mode.
 */
using Rhino;
using Rhino.Commands;
using STUDIO.Auth.Cognito;
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Rhino.Core;
using RenraNex.Rhino.Data;
using System;

namespace RenraNex.Rhino.Commands
{
  public abstract class RenraNexRhinoCommand : Command
  {
    protected abstract Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand? command);

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
      {
        return Result.Failure;
      }

      if (CreateCommand(doc, mode, out var command) == Result.Success && command != null)
      {
        RenraNexRhinoPlugIn.RhinoViewModel.ControlModeService.RegisterExplicitCommand(command);
        return Result.Success;
      }
      else
        return Result.Failure;
    }

    public void ExecuteCommand(RhinoDoc doc)
    {
      RunCommand(doc, RunMode.Scripted);
    }

    protected static string RemoveSpecialCharacters(string input)
    {
      // Drops every character except ASCII letters, digits and spaces, then turns spaces into
      // underscores, so "Beam #1" becomes "Beam 1" and then "Beam_1".
      System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^a-zA-Z0-9 ]");
      return regex.Replace(input, "").Replace(" ", "_");
    }
  }
}
