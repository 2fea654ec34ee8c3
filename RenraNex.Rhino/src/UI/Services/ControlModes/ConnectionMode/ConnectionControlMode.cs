/*
 * Draws each connection of a structure in Rhino as a point at its intersection point.
 * ConnectionControlHandler builds the commands for edits, and ConnectionData ties each point to
 * its connection. The overrides list a structure's connections, create the tagging data, add new
 * points and move existing points.
 */
using Rhino;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Rhino.Data;
using RenraNex.Rhino.UI.Services.ControlModes;
using RenraNex.Structures;
using System.Collections.Generic;
using System;
using Rhino.DocObjects;
using RenraNex.Rhino.UI.Services.ControlModes.MemberMode;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.Rhino.UI.Services.ControlModes.ConnectionMode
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
            var intersectionPoint = connection.IntersectionPoint.ToRhinoPoint3d(); 
            // AddPoint returns the id of the new document object, and that id is this method's
            // result.
            return rhinoDoc.Objects.AddPoint(intersectionPoint);
        }

        protected override void ReplaceModelObjectInternal(PointObject control, Connection sfObject, RhinoDoc doc)
        {
            var intersectionPoint = sfObject.IntersectionPoint.ToRhinoPoint3d();
            // The point is replaced under the control's existing id, so the same object moves to
            // the connection's current intersection point instead of a new object being added.
            doc.Objects.Replace(control.Id, intersectionPoint);
        }
    }
}
