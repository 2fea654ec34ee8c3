/*
 * Coordinates control modes for a platform context. Modes are looked up by name and are activated
 * or deactivated per structure. The service takes an event manager through SetEventManager, runs
 * mode commands through Execute with state undo and redo, and opens sync sessions against a
 * project. Its state can be serialized to a string and restored, and it can be reset or shut down
 * for a context.
 */
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes.Commands;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using RenraNex.UI.ViewModels.Services.ControlModes.Sync;


namespace RenraNex.UI.ViewModels.Services.ControlModes;

public interface IControlModeService<TPlatformContext, TPlatformObject, TControlIdentifier>
{
	void SetEventManager(IControlModeEventManager<TPlatformContext> eventManager, TPlatformContext doc);

	bool TryGetBinding(IRenraNexObject sfObject, 
		out IControlBinding<TControlIdentifier> binding);
	
	bool TryGetSFObjectState(IRenraNexObject sfObject, out ControlState state);
	
	IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier> GetMode(string name);
	
	/// <summary>
	/// The returned session is disposable and is ended with either Commit or Cancel.
	/// </summary>
	ISyncSession<TPlatformObject> BeginSync(RenraNexProject project, TPlatformContext doc);
	
	/// <summary>
	/// Returns mode names, the same kind of string that GetMode and ActivateModeForStructure take.
	/// </summary>
	List<string> GetActiveModes(Guid structureId);

	/// <summary>
	/// The command's Execute and Undo are given this service in return.
	/// </summary>
	void Execute(IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> command);

	void UndoState();
	
	void RedoState();
	
	void RegisterExplicitCommand(ICommand command);

	void ActivateModeForStructure(Structure structure, string modeName, TPlatformContext doc);
	
	void DeactivateModeForStructure(Guid structureId, string modeName, TPlatformContext doc);
	
	void ProcessStateChange(TPlatformObject platfromObject, Action<ControlState> mutateState);
	
	void RefreshDisplay(TPlatformContext doc, bool force = false);
	
	void Reset(TPlatformContext doc);
	
	void Shutdown(TPlatformContext doc);
	
	string SerializeState();
	
	void DeserializeState(string json);
}
