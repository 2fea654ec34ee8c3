/*
 * Started and stopped per platform context through Initialize and Shutdown, and accepts explicitly
 * registered commands.
 */
using RenraNex.Commands;
using RenraNex.Projects;

namespace RenraNex.UI.ViewModels.Services.ControlModes;

public interface IControlModeEventManager<TPlatformContext>
{
	void Initialize(TPlatformContext doc);
	void Shutdown(TPlatformContext doc);

	void RegisterExplicitCommand(ICommand command);
}
