/*
 * Command that clears the RenraNex command history only after the user sets a Yes/No toggle to
 * Yes. Accepting the prompt with the default No returns Failure and clears nothing.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Rhino.Core;

namespace RenraNex.Rhino.Commands.Utility
{
  public class ClearHistory_Command : Command
  {
    public ClearHistory_Command()
    {
      Instance = this;
    }

    public static ClearHistory_Command? Instance { get; private set; }

    public override string EnglishName => "SFClearHistory";

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      var confirm = false;

      using (var go = new GetOption())
      {
        go.AcceptNothing(true);

        var optConfim = new OptionToggle(confirm, "No", "Yes");

        go.AddOptionToggle("Proceed", ref optConfim);

        go.SetCommandPrompt("Clear RenraNex History");

        GetResult result = GetResult.Nothing;

        // Clicking the toggle returns Option and prompts again. Pressing Enter returns Nothing and
        // ends the loop. A non-success command result, such as a cancel, returns straight away.
        do
        {
          result = go.Get();

          if (go.CommandResult() != Result.Success)
            return go.CommandResult();

        } while (result != GetResult.Nothing && result == GetResult.Option);

        
        // The answer is read after the loop because each click of the toggle updates CurrentValue.
        confirm = optConfim.CurrentValue;
      }

      if (confirm)
      {
        CommandManager.Instance.Clear();
        return Result.Success;
      }
      else
        return Result.Failure;
      
    }
  }
}
