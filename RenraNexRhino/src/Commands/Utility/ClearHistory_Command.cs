/*
 * Asks the user to confirm through a Proceed toggle that starts at No, and only then clears the
 * RenraNex command history held by CommandManager.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;

namespace RenraNexRhino.Commands.Utility
{
    public class ClearHistory_Command : Command
    {
        public ClearHistory_Command()
        {
            Instance = this;
        }

        public static ClearHistory_Command Instance { get; private set; }

        public override string EnglishName => "SFClearHistory";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool proceed = false;


            using (GetOption getOption = new GetOption())
            {
                getOption.AcceptNothing(enable:true);

                OptionToggle toggleProceed = new OptionToggle(proceed, "No", "Yes");


                getOption.AddOptionToggle("Proceed", ref toggleProceed);

                getOption.SetCommandPrompt("Clear RenraNex History");



                // Clicking the toggle flips it and shows the prompt again; pressing Enter returns
                // a non-option result and leaves the loop with the current value.
                while (true)
                {


                    GetResult result = getOption.Get();

                    // This is checked before the option test, so Escape returns the cancel result
                    // at once and nothing is cleared.
                    if (getOption.CommandResult() != Result.Success)
                    {
                        return getOption.CommandResult();
                    }

                    if (result != GetResult.Option)
                    {
                        break;
                    }
                }

                proceed = toggleProceed.CurrentValue;
            }


            // Leaving the toggle at No ends in Failure rather than a silent success.
            if (proceed)
            {
                CommandManager.Instance.Clear();

                return Result.Success;
            }
            else
            {
                return Result.Failure;
            }

        }
    }
}
