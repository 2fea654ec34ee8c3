/*
 * Builds the project commands for changes to connection controls in a Rhino document. A delete
 * becomes one composite command holding one RemoveConnections per structure. Modify and add
 * produce no command, and add reports no updated bindings.
 */
using Rhino; 
using Rhino.DocObjects;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Rhino.Data;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.ViewModels.Services.ControlModes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace RenraNex.Rhino.UI.Services.ControlModes.ConnectionMode
{
    public class ConnectionControlHandler : RhinoControlHandler<Connection, PointObject, ConnectionData>
    {
        protected override ICommand CreateDeleteCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            CompositeCommand command = new CompositeCommand();

            // Group the bindings' RenraNexObject guids based on their StructureId guids
            foreach (var grouping in bindings.GroupBy(m => m.StructureId))
            {
                var removeConnectionCommand = new RemoveConnections(grouping.Key, grouping.Select(b => b.RenraNexObject.Id).ToList());
                command.Add(removeConnectionCommand); 
            }

            // Return the command
            return command;
        }

        protected override ICommand CreateModifyCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            return null; 
        }

        protected override ICommand CreateAddCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc, out List<IControlBinding<Guid>> updatedBindings)
        {
            // The out list is still created, empty, so callers get no bindings to update.
            updatedBindings = new List<IControlBinding<Guid>>();
            return null; 
        }

        
    }
}
