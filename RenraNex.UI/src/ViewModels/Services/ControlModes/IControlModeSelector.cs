/*
 * Picks the name of the default control mode for a structure.
 */
using RenraNex.Structures;

namespace RenraNex.UI.ViewModels.Services.ControlModes;

public interface IControlModeSelector
{
	string GetDefaultMode(Structure structure);
}
