/*
 * A disposable session that receives control changes and explicit commands, then ends with either
 * Commit or Cancel.
 */
using RenraNex.Commands;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;

namespace RenraNex.UI.ViewModels.Services.ControlModes.Sync;

public interface ISyncSession<TCtrl> : IDisposable
{
	void RegisterControlEvent(TCtrl control, ControlChangeType type);
	void RegisterExplicitCommand(ICommand command);
	void Commit();
	void Cancel();
}
