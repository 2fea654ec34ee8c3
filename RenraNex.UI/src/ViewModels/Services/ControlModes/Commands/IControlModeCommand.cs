
/*
 * An undoable action on a control mode service, where Execute and Undo each take the service and
 * return a success flag.
 */
namespace RenraNex.UI.ViewModels.Services.ControlModes.Commands;

public interface IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier>
{
	bool Execute(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService);
	bool Undo(IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier> controlService);
}
