/*
 * Turns edits of connection controls in Rhino into RenraNex commands. Only deletion produces a
 * command: bindings are grouped by structure, and one RemoveConnections command per structure is
 * collected into a single composite command. Modify returns null, and Add returns null with an
 * empty binding list.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Model;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.UI.ViewModels.Services.ControlModes;
using STUDIO.Core.Extensions;
using STUDIO.Core.Geometry;
using RenraNexRhino.Data;
using STUDIO.RhinoCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.RhinoCommon.Extensions;
using Rhino;

namespace RenraNexRhino.UI.Services.ControlModes.ConnectionMode
{
    public class ConnectionControlHandler : RhinoControlHandler<Connection, PointObject, ConnectionData>
    {
        protected override ICommand CreateDeleteCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            var result = new CompositeCommand();
            foreach (var structureGroup in bindings.GroupBy(m => m.StructureId))
            {
                // For example, connections A and B in structure S1 and C in S2 give two commands:
                // RemoveConnections(S1, [A, B]) and RemoveConnections(S2, [C]).
                var command = new RemoveConnections(structureGroup.Key, structureGroup.Select(b => b.RenraNexObject.Id).ToList());
                result.Add(command);
            }

            // An empty binding list yields an empty composite, not null.
            return result;
        }

        protected override ICommand CreateModifyCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc)
        {
            return null;
        }

        protected override ICommand CreateAddCommand(List<RichControlBinding<Connection, RhinoObject, Guid>> bindings, RenraNexProject project, RhinoDoc doc, out List<IControlBinding<Guid>> updatedBindings)
        {
            // The out list has to be assigned before returning.
            updatedBindings = new List<IControlBinding<Guid>>();
            return null;
        }
    }
}
