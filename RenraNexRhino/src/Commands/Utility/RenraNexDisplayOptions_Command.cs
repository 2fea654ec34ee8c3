/*
 * Shows a command-line toggle for the assembly display and applies the chosen state to the shared
 * AssemblyDisplayConduit. The toggle starts from the conduit's current Enabled value. The new
 * value is written back only after the prompt ends with Enter.
 */
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;

namespace RenraNexRhino.Commands.Utility
{
    public class RenraNexDisplayOptions_Command : Command
    {
        public RenraNexDisplayOptions_Command()
        {
            Instance = this;
        }

        ///<summary>The only instance of the SFDisplayOptions command.</summary>
        public static RenraNexDisplayOptions_Command Instance { get; private set; }

        public override string EnglishName => "SFDisplayOptions";

        protected override Result RunCommand(Rhino.RhinoDoc doc, RunMode mode)
        {
            var useAssemblyDisplaySetting = UI.AssemblyDisplayConduit.Instance.Enabled;

            using (GetOption getOption = new GetOption())
            {
                getOption.AcceptNothing(true);
                var assemblyDisplayOn = new OptionToggle(useAssemblyDisplaySetting, "Off", "On");
                getOption.AddOptionToggle("AssemblyDisplay", ref assemblyDisplayOn);
                getOption.SetCommandPrompt("Options");

                // Clicking the toggle returns Option and prompts again with the flipped value.
                // Enter (Nothing) leaves the loop. Escape or any other non-success result exits
                // without touching the conduit.
                while (true)
                {
                    GetResult get = getOption.Get();
                    if (getOption.CommandResult() != Result.Success)
                        return getOption.CommandResult();

                    if (get == GetResult.Option)
                        continue;

                    break;
                }
                useAssemblyDisplaySetting = assemblyDisplayOn.CurrentValue;
            }
            UI.AssemblyDisplayConduit.Instance.Enabled = useAssemblyDisplaySetting;

            return Result.Success;
        }
    }
}
