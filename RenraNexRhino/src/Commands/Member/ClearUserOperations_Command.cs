/*
 * Builds a Rhino command that clears user operations from the selected members. It runs without a
 * picking loop or options. Members are grouped by structure, and each group becomes one
 * ClearUserOperations command holding that structure's member ids, all wrapped in a
 * CompositeCommand for the caller to run.
 */
using Rhino;
using Rhino.Commands;
using RenraNex.Commands;
using RenraNex.Commands.Members;
using RenraNex.Commands.Structures;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Commands.Member
{
    public class ClearUserOperations_Command : RenraNexRhinoCommand
    {
        public ClearUserOperations_Command()
        {
            Instance = this;
        }

        public static ClearUserOperations_Command Instance { get; private set; }

        public override string EnglishName => "SFClearUserOperations";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            // Object selection
            string prompt = "Select members to clear user operations";
            // One or more members. Any non-Success result returns with command still null.
            var objectCreationResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out var memberBindings);
            if (objectCreationResult != Result.Success)
                return objectCreationResult;

            // Group members to be cleared by user operations grouped by structure
            var memberBindingQuery = memberBindings.GroupBy(m => m.RenraNexObject.StructureId);
            List<ICommand> commands = new List<ICommand>();
            foreach (var structureGroup in memberBindingQuery)
                commands.Add(new ClearUserOperations(structureGroup.Key, structureGroup.Select(m => m.RenraNexObject.Id).ToList()));

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
