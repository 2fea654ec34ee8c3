/*
 * Disconnects picked members by building one DisconnectMembers step per structure inside a
 * CompositeCommand. Each step receives the structure id from the grouping key together with that
 * structure's picked member ids. A cancelled or failed pick returns that result with no command.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class DisconnectMembers_Command : RenraNexRhinoCommand {
        public DisconnectMembers_Command() {
            Instance = this;
        }

        public static DisconnectMembers_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFDisconnectMembers"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select members to disconnect";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;


            var members = results.Select(mo => mo.RenraNexObject);
            // Because members are grouped by StructureId, members picked from three structures
            // give three steps, each carrying only its own structure's ids.
            var groups = members.GroupBy(m => m.StructureId);
            var commands = new List<ICommand>();
            foreach (var group in groups)
                commands.Add(new DisconnectMembers(group.Key, group.Select(m => m.Id)));

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
