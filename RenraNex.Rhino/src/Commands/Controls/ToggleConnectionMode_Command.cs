/*
 * Toggles the "Connection" control mode on each structure that owns at least one picked object. It
 * acts directly in RunCommand instead of handing back a command as the other commands here do.
 */
using Rhino;
using RenraNex.Rhino.Data;
using System.Linq;

namespace RenraNex.Rhino.Commands.Controls
{
    public class ToggleConnectionMode_Command : global::Rhino.Commands.Command
    {
        public ToggleConnectionMode_Command()
        {
            Instance = this;
        }

        public static ToggleConnectionMode_Command Instance { get; private set; }

        public override string EnglishName => "SFToggleConnectionMode";

        protected override global::Rhino.Commands.Result RunCommand(RhinoDoc doc, global::Rhino.Commands.RunMode mode)
        {
            var prompt = "Select a component from each structure to toggle Connection Mode";
            var result = new GetRenraNexObject().GetRenraNexObjects(prompt, 1, 0, out var objs);

            if (result != global::Rhino.Commands.Result.Success) return result;

            // Several picks from one structure collapse to one id, so each structure is toggled
            // only once.
            var structIds = objs.Select(pair => pair.Item2.StructureId).Distinct();

            var modeScrvice = RenraNexRhinoPlugIn.RhinoViewModel.ControlModeService;

            foreach(var structId in structIds)
            {
                // Active modes are matched by the string "Connection". Deactivation needs only the
                // id, while activation needs the structure object looked up from the active
                // project.
                if (modeScrvice.GetActiveModes(structId).Contains("Connection"))
                {
                    modeScrvice.DeactivateModeForStructure(structId, "Connection", doc);
                }
                else if(RenraNexRhinoPlugIn.RhinoViewModel.ActiveProject.Structures.TryGet(structId, out var structure) && structure != null)
                {
                    // Reached only when the lookup succeeds with a non-null structure; an id that
                    // fails the lookup is skipped without any message.
                    modeScrvice.ActivateModeForStructure(structure, "Connection", doc);
                }
            }

            RhinoDoc.ActiveDoc.Views.Redraw();

            return global::Rhino.Commands.Result.Success;
        }
    }
}
