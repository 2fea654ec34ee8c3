/*
 * A command that does nothing and always reports success for both Execute and Undo. It can stand
 * where a command is required but no change is needed, and CommandManager will still record it.
 */
namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class EmptyCommand<TPlatformContext, TPlatformObject, TControlIdentifier> : IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        public EmptyCommand()
        {
        }

        public bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            return true;
        }

        public bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            return true;
        }
    }
}
