/*
 * Wraps a delegate that builds a control-mode command from the control service. Execute only calls
 * the delegate and returns the command it builds. It does not run that command, so the caller
 * decides whether to pass it to a CommandManager.
 */
using System;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands
{
    public class PlatformFunction<TPlatformContext, TPlatformObject, TControlIdentifier>
    {
        private readonly Func<IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier>, IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> _func;

        public PlatformFunction(Func<IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier>, IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>> func)
        {
            _func = func;
        }

        public IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService)
        {
            return _func(controlService);
        }
    }
}
