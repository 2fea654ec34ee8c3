/*
 * Adds valid connections of one chosen connection type to every structure that owns a selected
 * member. A looping option prompt lets the user cycle through the project's connection types, and
 * Enter accepts the current one. One AddValidConnectionsOfType command is then made per distinct
 * structure, and all of them are wrapped in a CompositeCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using RenraNex.Structures;
using RenraNexRhino;
using RenraNexRhino.Data;
using RenraNexRhino.Extensions;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexRhino.Commands.Structure
{
    public class AddValidConnectionsOfType_Command : RenraNexRhinoCommand
    {
        public AddValidConnectionsOfType_Command() => Instance = this;

        public static AddValidConnectionsOfType_Command Instance { get; private set; }

        public override string EnglishName => "SFAddValidConnectionsOfType";

        protected override Result CreateCommand(RhinoDoc doc, RunMode mode, out ICommand command)
        {
            command = null;

            string prompt = "Select at least one member from each structure to add connections to";

            // Minimum 1 and maximum 0 allows any number of members, with at least one.
            Result result = new GetMemberObject().GetRenraNexObjects(prompt, 1, 0, out List<RhinoControlBinding<Member, CurveObject, MemberData>> bindings);
            if (result != Result.Success) return result;

            IConnectionType type = null;
            using (GetOption go = new GetOption())
            {
                // Accepting nothing lets Enter confirm the current type.
                go.AcceptNothing(true);

                AssetTable<IConnectionType> types = RenraNexProject.ActiveProject.ConnectionTypes;

                // The first type is the default and matches list index 0; it is null when the
                // project has no connection types.
                type = types.FirstOrDefault();
                int starterIndex = go.AddOptionList("Type", types.Select(r => RemoveSpecialCharacters(r.Name)), 0);
                go.SetCommandPrompt("Options");

                // Picking a type updates it and prompts again. Enter, or any other result, leaves
                // the loop.
                while (true)
                {
                    GetResult get = go.Get();
                    if (go.CommandResult() != Result.Success)
                        return go.CommandResult();
                    if (get == GetResult.Nothing)
                        break;
                    else if (get == GetResult.Option)
                    {
                        CommandLineOption option = go.Option();
                        if (option.Index == starterIndex)
                        {
                            int index = option.CurrentListOptionIndex;
                            // The list index maps straight into the table, since the option
                            // entries were built from it in the same order.
                            type = types[index];
                            continue;
                        }
                    }
                    break;
                }
            }

            // Reached only when the project has no connection types.
            if (type == null) return Result.Failure;

            // Distinct gives one command per structure, however many of its members were picked.
            var structures = bindings.Select(m => m.RenraNexObject.Structure).Distinct().Select(s => s.Id).ToList();
            var commands = new List<ICommand>();

            foreach (Guid structureId in structures)
                commands.Add(new AddValidConnectionsOfType(structureId, type.Id));

            command = new CompositeCommand(commands);

            return Result.Success;
        }
    }
}
