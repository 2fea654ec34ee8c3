/*
 * Returns "Member" as the default control mode for every structure, the name MemberControlMode
 * gives its base.
 */
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes;

namespace RenraNex.Rhino.UI.Services.ControlModes
{
    public class RhinoControlModeSelector : IControlModeSelector
    {
        public string GetDefaultMode(Structure structure)
        {
            return "Member";
        }
    }
}
