/*
 * Disconnects the picked members. The selection is grouped by structure id, and each group becomes
 * a DisconnectMembers command with that structure's member ids. The commands are bundled into one
 * CompositeCommand, so members from several structures are handled in a single run.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using Rhino.Input.Custom;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class DisconnectMembers_Command : RenraNexRhinoCommand
    {
        public DisconnectMembers_Command() => Instance = this;

        public static DisconnectMembers_Command Instance { get; private set; }


        public override string EnglishName => "SF" + nameof(DisconnectMembers_Command).Replace("_Command", string.Empty);
    
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select members to disconnect";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            // Example: members A and B in S1 and C in S2 give DisconnectMembers(S1, [A, B]) and
            // DisconnectMembers(S2, [C]).
            var groupedMembers = objects.GroupBy(m => m.RenraNexObject.StructureId);

            var commands = new List<ICommand>();

            foreach (var structure in groupedMembers)
            {
                // The ids are passed as a deferred LINQ sequence over the group, not as a list.
                commands.Add(new DisconnectMembers(structure.Key, structure.Select(m => m.RenraNexObject.Id)));
            }

            command = new CompositeCommand(commands);


            return Result.Success;
        }
    }
}
