using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Project;

namespace RenraNexRhino.Commands.Project
{
    /// <summary>
    /// Asks for confirmation and returns a ClearProject command only when Proceed is set to Yes.
    /// </summary>
    public class ClearProject_Command : RenraNexRhinoCommand
    {
        public ClearProject_Command()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            Instance = this;
        }

        /// <summary>The only instance of this command.</summary>
        public static ClearProject_Command Instance
        {
            get; private set;
        }

        public override string EnglishName => "SFClearProject";

        /// <summary> Get input and create command instance.  Override to create custom input logic. </summary>
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            var optionValue = false;
            using(var go = new GetOption())
            {
                go.AcceptNothing(true);

                // The toggle starts at No, so pressing Enter without changing it cancels the
                // clear.
                var toggle = new OptionToggle(optionValue, "No", "Yes");
                go.AddOptionToggle("Proceed", ref toggle);

                go.SetCommandPrompt("Clear RenraNex Project");

                GetResult getTerm;
                while (true)
                {
                    getTerm = go.Get();
                    if (go.CommandResult() != Result.Success)
                        return go.CommandResult();

                    if (getTerm == GetResult.Nothing)
                        break;

                    // Toggling Proceed re-shows the prompt so the user can confirm with Enter.
                    if (getTerm == GetResult.Option)
                        continue;

                    break;
                }
                // Read after the loop because the toggle updates on every option click.
                optionValue = toggle.CurrentValue;

            }

            if (optionValue == true)
            {
                command = new ClearProject();
                return Result.Success;
            }

            // Declining returns Failure and leaves command null, so nothing is cleared.
            return Result.Failure;
        }
    }
}
