/*
 * Defines how RenraNex connections appear as Rhino controls. Each connection of a structure
 * becomes a Rhino point at its intersection point and is tagged with ConnectionData. Deletions and
 * other edits go to ConnectionControlHandler.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using RenraNex.Connections;
using RenraNex.Structures;
using RenraNexRhino.Data;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;

namespace RenraNexRhino.UI.Services.ControlModes.ConnectionMode
{
    public class ConnectionControlMode : RhinoControlMode<Connection, PointObject, ConnectionData>
    {
        public ConnectionControlMode() : base("Connection", new ConnectionControlHandler(), null)
        {
        }

        protected override IEnumerable<Connection> GetObjects(Structure structure)
        {
            return structure.Connections;
        }

        protected override ConnectionData CreateData(Connection sfObject)
        {
            return new ConnectionData(sfObject);
        }

        protected override Guid CreateModelObjectInternal(Connection connection, RhinoDoc rhinoDoc)
        {
            // Converts the connection's intersection point to Rhino coordinates and returns the id
            // of the newly added point object.
            var rhinoPoint = connection.IntersectionPoint.ToRhinoPoint3d();
            return rhinoDoc.Objects.AddPoint(rhinoPoint);
        }

        protected override void ReplaceModelObjectInternal(PointObject control, Connection sfObject, RhinoDoc doc)
        {
            // Swaps the geometry of the existing point object under the same id, so the control
            // keeps its identity when the connection moves.
            doc.Objects.Replace(control.Id, sfObject.IntersectionPoint.ToRhinoPoint3d());
        }
    }
}
