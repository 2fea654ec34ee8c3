/*
 * Always picks the "Member" control mode, whatever structure is passed in.
 */
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNexRhino.UI.Services.ControlModes;

public class RhinoControlModeSelector : IControlModeSelector
{
	public string GetDefaultMode(Structure structure)
	{
		return "Member";
	}
}
