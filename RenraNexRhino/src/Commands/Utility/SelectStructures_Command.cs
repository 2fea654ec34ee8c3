/*
 * Lets the user pick members, then passes the distinct structures that own those members to the
 * view model for selection.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using RenraNexRhino.UI;
using System.Linq;

namespace RenraNexRhino.Commands.Utility
{
    public class SelectStructures_Command : Command
    {
        public SelectStructures_Command()
        {
            Instance = this;
        }

        public static SelectStructures_Command Instance { get; private set; }

        public override string EnglishName => "SFSelStructures";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            string prompt = "Select at least one member from each structure to select";

            var result =  new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var members);

            if (result != Result.Success) {
                return result;
            }

            // Guid ids compare by value, so three picks from two structures give two ids.
            var structureIds = members.Select(m => m.RenraNexObject.StructureId).Distinct();

            


            var vm = RenraNexRhinoPlugIn.RhinoViewModel;

            // Each structure is looked up in the view model's active project, and the lookup waits
            // until the sequence is enumerated.
            var structures = structureIds.Select(id => vm.ActiveProject.Structures[id]);

            vm.SelectRenraNexObjectsInView(structures);

            // Redraws so the selection change shows on screen.
            RhinoDoc.ActiveDoc.Views.Redraw();

            return Result.Success;
        }
    }
}
