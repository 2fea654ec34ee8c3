/*
 * Deletes whole structures, each picked through any one of its members. Every picked member is
 * mapped to its structure, repeats are removed, and the ids go into a single RemoveStructures
 * command. A cancelled or failed pick returns that result with no command.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class DeleteStructures_Command : RenraNexRhinoCommand {
        public DeleteStructures_Command() {
            Instance = this;
        }

        public static DeleteStructures_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFDeleteStructures"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select at least one member from each structure to delete";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;

            // Distinct is applied to the structure objects before Id is taken, so picking several
            // members of one structure lists that structure once.
            var structureIds = results.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id);

            command = new RemoveStructures(structureIds.ToList());


            return Result.Success;
        }
    }
}
