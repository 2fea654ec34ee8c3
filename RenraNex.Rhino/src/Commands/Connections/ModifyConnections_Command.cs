/*
 * Lets the user pick connections and choose a connection type from the active project, then builds
 * one composite command that applies that type to the picks. Picks are grouped by structure id,
 * and each group gets a ModifyConnections entry holding the Duplicate results with the chosen type
 * set on them. Choosing "none", or pressing Enter straight away, leaves the type unchanged.
 */
using Rhino;
using Rhino.Input;
using Rhino.Input.Custom;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands;
using RenraNex.Commands.Connections;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Commands.Connections
{
    public class ModifyConnections_Command : RenraNexRhinoCommand
    {
        public ModifyConnections_Command()
        {
            Instance = this;
        }

        public static ModifyConnections_Command Instance { get; private set; }

        public override string EnglishName => "SFModifyConnections";

        protected override global::Rhino.Commands.Result CreateCommand(RhinoDoc doc, global::Rhino.Commands.RunMode mode, out ICommand command)
        {
            command = null;

            // 1. Get Connection(s)
            var prompt = "Select connections to modify";
            var result = new GetConnectionObject().GetRenraNexObjects(prompt, 1, 0, out var connections);

            if (result != global::Rhino.Commands.Result.Success) return result;

            // 2. Create Input Options for connection properties
            
            var connTypes = RenraNexProject.ActiveProject.ConnectionTypes.ToList();
            // A null at index 0 stands for "none", so list option indexes map directly onto
            // connTypes; selectedConnType therefore starts as null.
            connTypes.Insert(0, null);
            IConnectionType selectedConnType = connTypes.First();




            using (var method_options = new GetOption())
            {
                method_options.AcceptNothing(true);

                var idxConnTypeList = method_options.AddOptionList("ConnectionType", connTypes.Select(r => r == null ? "none" : RemoveSpecialCharacters(r.Name)), 0);


                method_options.SetCommandPrompt("Connection options");
                // Loops until the user presses Enter (GetResult.Nothing), and each option click
                // updates the selection; a non-success CommandResult returns at once with command
                // still null.
                while (true)
                {
                    var res = method_options.Get();
                    if (method_options.CommandResult() != global::Rhino.Commands.Result.Success)
                        return method_options.CommandResult();

                    if (res == GetResult.Nothing)
                        break;

                    if (res == GetResult.Option)
                    {
                        var option = method_options.Option();

                        if (option.Index == idxConnTypeList)
                        {
                            int connTypeIndexOption = option.CurrentListOptionIndex;
                            // CurrentListOptionIndex lines up with connTypes because the option
                            // list was built from the same list: index 0 gives null, and index 2
                            // gives the second project type.
                            selectedConnType = connTypes[connTypeIndexOption];
                        }
                    }
                }
            }

            var categorizedConns = connections.GroupBy(c => c.RenraNexObject.StructureId);

            CompositeCommand compositeCommand = new CompositeCommand();

            foreach (var group in categorizedConns)
            {
                // Changes are made on the Duplicate results, not on the selected objects
                // themselves, and the group key (structure id) goes with them into
                // ModifyConnections.
                List<RenraNex.Connections.Connection> connList = group.Select(c => c.RenraNexObject.Duplicate()).ToList();

                // Only modify if option has been set
                foreach (var conn in connList)
                {
                    if (selectedConnType != null)
                        conn.ConnectionTypeId = selectedConnType.Id;  
                }

                compositeCommand.Add(new ModifyConnections(group.Key, connList));
            }

            command = compositeCommand;
            return global::Rhino.Commands.Result.Success;
        }
    }
}
