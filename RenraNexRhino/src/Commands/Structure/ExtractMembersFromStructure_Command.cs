/*
 * Extracts picked members from their structures by building a CompositeCommand of
 * ExtractMembersFromStructure steps. Members are grouped by StructureId, so each structure is
 * handled once with all of its picked ids. A cancelled or failed pick returns at once with no
 * command.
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
    public class ExtractMembersFromStructure_Command : RenraNexRhinoCommand {
        public ExtractMembersFromStructure_Command() {
            Instance = this;
        }

        public static ExtractMembersFromStructure_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFExtractMembersFromStructure"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select members to extract";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;


            var members = results.Select(mo => mo.RenraNexObject);
            // For example, members 1 and 5 of structure A plus member 2 of B give the steps (A,
            // [1, 5]) and (B, [2]).
            var groups = members.GroupBy(m => m.StructureId);
            var commands = new List<ICommand>();
            foreach (var group in groups)
                commands.Add(new ExtractMembersFromStructure(group.Key, group.Select(m => m.Id)));

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
