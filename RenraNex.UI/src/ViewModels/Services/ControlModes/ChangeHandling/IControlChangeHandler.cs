/*
 * Receives add, delete and modify events for bindings between project objects and platform
 * controls, and emits a command for a project and platform context.
 */
using RenraNex.Commands;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;

public enum ControlChangeType
{
	Add,
	Delete,
	Modify
}

public interface IControlChangeHandler<TPlatformContext, TSFObject, TControlObject, TControlIdentifier> 
	where TSFObject : IRenraNexObject
{
	void ProcessControlEvent(RichControlBinding<TSFObject, TControlObject, TControlIdentifier> binding,
		ControlChangeType type);

	/// <summary>
	/// Because updatedBindings is an out parameter, it is always assigned when the call returns
	/// normally.
	/// </summary>
	ICommand EmitControlChangeCommand(RenraNexProject project, TPlatformContext doc, 
		out List<IControlBinding<TControlIdentifier>> updatedBindings);
}
