/*
 * Deletes picked members by building a CompositeCommand with one RemoveMembers step per structure.
 * Members are grouped by StructureId, so each structure receives all of its removed member ids in
 * a single list. A cancelled or failed pick returns at once with no command.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input.Custom;
using STUDIO.Core.Utility;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class DeleteMembers_Command : RenraNexRhinoCommand {
        public DeleteMembers_Command() {
            Instance = this;
        }

        public static DeleteMembers_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFDeleteMembers"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select members to delete";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;

            var members = results.Select(mo => mo.RenraNexObject);
            // For example, picking members 4 and 7 of structure S1 and member 2 of S2 gives
            // RemoveMembers(S1, [4, 7]) and RemoveMembers(S2, [2]).
            var groups = members.GroupBy(m => m.StructureId);
            var compositeCommand = new CompositeCommand();
            foreach (var group in groups) {
                compositeCommand.Add(new RemoveMembers(
                    group.Key,
                    group.Select(m => m.Id).ToList()));
            }
            command = compositeCommand;
            return Result.Success;
        }
    }
}
