/*
 * Turns a selection of members into one command that combines the structures those members belong
 * to. Each picked member is mapped to its structure, repeats are dropped, and the structure ids go
 * to CombineStructures with the name "CombinedS". A cancelled or failed pick returns that result
 * with no command.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Structures;
using RenraNexRhino.Data;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class CombineStructures_Command : RenraNexRhinoCommand {
        public CombineStructures_Command() {
            Instance = this;
        }

        public static CombineStructures_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFCombineStructures"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select at least one member from each structure to combine";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;

            // Distinct runs on the structure objects before Id is taken, so several members picked
            // from one structure list that structure once.
            var structureIds = results.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id);

            command = new CombineStructures(structureIds.ToList(), "CombinedS");


            return Result.Success;
        }
    }
}
