/*
 * Base for commands that build a RenraNex command object and register it with the plug-in's
 * control mode service. Subclasses build the object in CreateCommand, and RunCommand refuses to
 * run without an authenticated session.
 */
using Rhino;
using Rhino.Commands;
using STUDIO.Auth.Cognito;
using RenraNex.Commands;
using System.Text.RegularExpressions;

namespace RenraNexRhino.Commands
{
    public abstract class RenraNexRhinoCommand : Command
    {
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Check if authenticated
            if (!STUDIOAuthenticationManager.Instance.IsAuthenticated())
            {
                return Result.Failure;
            }

            Result result = CreateCommand(doc, mode, out var command);

            // Both checks are needed: a Success with a null command still ends in Failure, and
            // nothing is registered.
            if (result == Result.Success && command != null) {
                RenraNexRhinoPlugIn.RhinoViewModel.ControlModeService.RegisterExplicitCommand(command);
                return Result.Success;

            }

            return Result.Failure;
        }

        protected abstract Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command);

        /// <summary>
        /// Runs this command in scripted mode on the given document.
        /// </summary>
        /// <param name="doc"></param>
        public void ExecuteCommand(RhinoDoc doc)
        {
            // The Result is discarded, so the caller cannot tell whether the command ran or was
            // refused.
            RunCommand(doc, RunMode.Scripted);
        }


        protected static string RemoveSpecialCharacters(string input)
        {
            // Letters, digits and spaces are kept, then spaces become underscores: "Wall #2 A"
            // gives "Wall 2 A", then "Wall_2_A".
            Regex regex = new Regex("[^a-zA-Z0-9 ]");

            return regex.Replace(input, "").Replace(" ", "_");
        }



    }
}
