/*
 * Asks the user to confirm clearing the RenraNex project through a No/Yes toggle. Only when Yes is
 * chosen does it hand back a new ClearProject command through the out parameter; it does not run
 * that command itself.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Project;
using RenraNex.Serialization;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.Rhino.Commands.Project
{
    /// <summary>
    /// Clears RenraNex Project
    /// </summary>
    public class ClearProject_Command : RenraNexRhinoCommand
    {
        /// <summary>
        /// Each construction overwrites the static Instance, so Instance refers to the most
        /// recently created command object.
        /// </summary>
        public ClearProject_Command() => Instance = this;

        public static ClearProject_Command Instance { get; private set; }

        public override string EnglishName => "SFClearProject";

        protected override Result CreateCommand(
          RhinoDoc doc,
          RunMode mode,
          out ICommand command)
        {
            command = null;

            // The toggle starts at No, so pressing Enter without touching Proceed ends in
            // Result.Cancel.
            var toggle = false;

            using (var option = new global::Rhino.Input.Custom.GetOption())
            {
                option.AcceptNothing(true);
                var proceedToggle = new global::Rhino.Input.Custom.OptionToggle(toggle, "No", "Yes");
                option.AddOptionToggle("Proceed", ref proceedToggle);
                option.SetCommandPrompt($"Clear RenraNex Project");

                global::Rhino.Input.GetResult res;
                while (true)
                {
                    res = option.Get();

                    if (option.CommandResult() != Result.Success)
                        return option.CommandResult();

                    // Clicking the Proceed option flips the toggle and re-prompts. Enter (Nothing)
                    // or any other non-option result leaves the loop with the toggle's current
                    // value.
                    if (res == global::Rhino.Input.GetResult.Option)
                        continue;
                    break;
                }

                toggle = proceedToggle.CurrentValue;
            }

            if (toggle)
            {
                command = new ClearProject();

                return Result.Success;
            }

            // Cancel is returned when Proceed is still No, and command stays null.
            return Result.Cancel;

        }
    }
}
