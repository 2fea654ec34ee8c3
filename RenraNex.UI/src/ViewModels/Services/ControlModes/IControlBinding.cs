/*
 * Links one platform control identifier to a project object id and a structure id.
 */
using RenraNex.Projects;

namespace RenraNex.UI.ViewModels.Services.ControlModes;

public interface IControlBinding<TControlIdentifier>
{
	TControlIdentifier ControlIdentifier { get; }
	Guid RenraNexObjectId { get; }
	Guid StructureId { get; }
}
