/*
 * A named control mode that binds project objects to platform controls, keeps their control state
 * in a state store and reacts to control events. Activate, Deactivate and Refresh do not act
 * directly; they return mode commands, which a control mode service can execute and undo. Its
 * state is serialized to a string and restored from one.
 */
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes.Commands;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;


namespace RenraNex.UI.ViewModels.Services.ControlModes;

public interface IControlMode<TPlatformContext, TPlatformObject, TControlIdentifier>
{
	string Name { get; }
	
	ControlModeStateStore<TControlIdentifier> StateStore { get; }

	/// <summary>
	/// Handles is overloaded, so one form checks a platform object and the other checks a project
	/// object id.
	/// </summary>
	bool Handles(TPlatformObject platformObject);
	bool Handles(Guid sfObjectId);

	bool TryGetBinding(IRenraNexObject sfObject, out IControlBinding<TControlIdentifier> binding);
	
	void AddBindings(List<IControlBinding<TControlIdentifier>> bindings);
	void RemoveBindings(List<IControlBinding<TControlIdentifier>> bindings);
	
	void Clear();

	ControlState GetSFObjectState(Guid sfObjectId);

	IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Activate(Structure structure, TPlatformContext doc);
	IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Deactivate(Guid structureId, TPlatformContext doc);
	IControlModeCommand<TPlatformContext, TPlatformObject, TControlIdentifier> Refresh(Structure structure, TPlatformContext doc);

	void ProcessControlEvent(TPlatformObject platformObject, ControlChangeType type);
	
	/// <summary>
	/// Unlike the change handler's version, this one returns no list of updated bindings.
	/// </summary>
	ICommand EmitControlChangeCommand(RenraNexProject project, TPlatformContext doc);
	
	/// <summary>
	/// The callback is given the ControlState of the control's object so that it can change it.
	/// </summary>
	void ProcessControlStateChange(TPlatformObject platformObject, Action<ControlState> mutateState);
	
	
	void RefreshDisplay(TPlatformContext doc, bool force);
	
	string SerializeState();
	
	void DeserializeState(string json);
}
