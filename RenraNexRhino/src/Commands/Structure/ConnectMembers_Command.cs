/*
 * Builds a command that connects the picked members using one chosen connection type. After
 * members are picked, an option prompt lists the active project's connection types with the first
 * one preselected, and Enter accepts the current choice. The members are then grouped by
 * structure, and each group becomes one ConnectMembers step inside a CompositeCommand. Every step
 * uses the same connection type id.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using STUDIO.Core.Utility;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNexRhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexRhino.Commands.Structure {
    public class ConnectMembers_Command : RenraNexRhinoCommand {
        public ConnectMembers_Command() {
            Instance = this;
        }

        public static ConnectMembers_Command Instance { get; private set; }
        public override string EnglishName {
            get { return "SFConnectMembers"; }
        }

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command) {
            command = null;

            var prompt = "Select member to connect";
            Result getResult = new GetMemberObject().GetRenraNexObjects(
                prompt,
                minimumNumber: 1,
                maximumNumber: 0,
                out var results);
            if (getResult != Result.Success)
                return getResult;


            IConnectionType connectionType = null;

            using (var getOption = new GetOption()) {
                // AcceptNothing lets Enter end the prompt with GetResult.Nothing, which the loop
                // below treats as accepting the type chosen so far.
                getOption.AcceptNothing(true);
                var connectionTypes = RenraNexProject.ActiveProject.ConnectionTypes;
                // Null when the project has no connection types; the command then stops here,
                // as there is no type to connect with.
                connectionType = connectionTypes.FirstOrDefault();
                if (connectionType == null)
                    return Result.Failure;
                // The list starts at index 0 to match the first type already assigned above. The
                // returned index identifies this list when the user changes it.
                int index = getOption.AddOptionList("Type", connectionTypes.Select(r => RemoveSpecialCharacters(r.Name)), 0);

                getOption.SetCommandPrompt("Options");
                while (true) {
                    var get_rc = getOption.Get();
                    // A cancel such as Escape makes CommandResult non-success, and that result is
                    // returned so no command is built.
                    if (getOption.CommandResult() != Result.Success) {
                        return getOption.CommandResult();
                    } else if (get_rc == GetResult.Nothing) {   // User pressed the Enter key
                        break;
                    } else if (get_rc == GetResult.Option) {
                        var option = getOption.Option();

                        if (option.Index == index) {
                            var currentIndex = option.CurrentListOptionIndex;
                            // The list's current index maps straight into connectionTypes because
                            // the option names were built from it in the same order.
                            connectionType = connectionTypes[currentIndex];
                        } else {
                            // Any other option or input ends the loop and keeps the type chosen so
                            // far.
                            break;
                        }
                    } else {
                        break;
                    }
                }

            }
            var members = results.Select(mo => mo.RenraNexObject);
            // For example, members 1 and 2 of structure A plus member 3 of B give two steps: (A,
            // [1, 2]) and (B, [3]).
            var groups = members.GroupBy(m => m.StructureId);
            var commands = new List<ICommand>();
            foreach (var group in groups)
                commands.Add(new ConnectMembers(group.Key, group.Select(m => m.Id), connectionType.Id));

            command = new CompositeCommand(commands);
            return Result.Success;
        }
    }
}
