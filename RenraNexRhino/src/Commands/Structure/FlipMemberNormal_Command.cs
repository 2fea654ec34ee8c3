/*
 * Flips the normal of each picked member by adding one FlipMemberNormal step per member to a
 * CompositeCommand. Unlike the grouping commands, it reads the structure id from each member's
 * Structure object rather than from StructureId. A cancelled or failed pick returns that result
 * with no command.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System.Collections.Generic;

namespace RenraNexRhino.Commands.Structure {
    public class FlipMemberNormal_Command : RenraNexRhinoCommand {
        public FlipMemberNormal_Command() {
            Instance = this;
        }

        public static FlipMemberNormal_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFFlipMemberNormal"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select members to flip normal";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;


            var commands = new List<ICommand>();
            // No grouping is done here: picking three members, even from one structure, yields
            // three steps, each naming its own structure and member id.
            foreach (var result in results)
                commands.Add(new FlipMemberNormal(result.RenraNexObject.Structure.Id, result.RenraNexObject.Id));

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
