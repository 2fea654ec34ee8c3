/*
 * Builds a command that connects the picked members using one connection type from the active
 * project. After member selection, an options prompt lists the project's connection types,
 * starting on the first, and Enter accepts the current choice. The picked members are grouped by
 * structure, and one ConnectMembers command per structure is wrapped in a CompositeCommand, so one
 * run can cover several structures.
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
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using RenraNex.Structures;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Structure
{
    public class ConnectMembers_Command : RenraNexRhinoCommand
    {
        public ConnectMembers_Command() => Instance = this;

        public static ConnectMembers_Command Instance { get; private set; }


        public override string EnglishName => "SF" + nameof(ConnectMembers_Command).Replace("_Command", string.Empty);
    
        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select member to connect";

            var getObjectResult = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0,
                out var objects);
                
            if (getObjectResult != Result.Success)
                return getObjectResult;

            IConnectionType connectionType = null;

            using (var go = new GetOption())
            {
                go.AcceptNothing(true);

                var connectionTypes = RenraNexProject.ActiveProject.ConnectionTypes;

                // Preselects the first type so it matches list index 0 below; with no connection
                // types this stays null and the run ends in Failure.
                connectionType = connectionTypes.FirstOrDefault();
                int cOption = go.AddOptionList("Type", connectionTypes.Select(r => RemoveSpecialCharacters(r.Name)), 0);

                go.SetCommandPrompt("Options");

                for ( ; ;)
                {
                    var get_rc = go.Get();

                    // Escape or another cancel ends the command with that result, and no command
                    // is built.
                    if (go.CommandResult() != Result.Success)
                    {
                        return go.CommandResult();
                    }
                    else if (get_rc == GetResult.Nothing)
                    {
                        break;
                    }
                    else if (get_rc == GetResult.Option)
                    {
                        CommandLineOption option = go.Option();

                        if (option.Index == cOption)
                        {
                            int index = option.CurrentListOptionIndex;
                            // The option list was built from this same sequence in the same order,
                            // so the list index maps straight back to the type.
                            connectionType = connectionTypes.ElementAt(index);
                            continue;
                        }
                    }

                    // Any other get result ends the prompt and keeps the current type.
                    break;
                }
            }


            if (connectionType == null)
                return Result.Failure;

            // Example: members A and B from structure S1 and C from S2 give two groups, hence two
            // ConnectMembers commands.
            var groupedMembers = objects.Select(mo => mo.RenraNexObject)
                .GroupBy(m => m.StructureId);

            var commands = new List<ICommand>();

            foreach (var structure in groupedMembers)
            {
                commands.Add(new ConnectMembers(structure.Key, structure.Select(m => m.Id), connectionType.Id));
            }

            command = new CompositeCommand(commands);


            return Result.Success;
        }
    }
}
