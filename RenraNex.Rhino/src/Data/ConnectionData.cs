/*
 * Links a Connection to a Rhino object as user data. The constructor hands the connection and its
 * structure id to the base class, and GetProjectObject later finds the live Connection in a
 * project from the two stored ids.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime.InteropWrappers;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNex.Rhino.Data
{
    [System.Runtime.InteropServices.GuidAttribute("19323506-f995-4ffb-ad84-8a4b1b3a3061")]
    public class ConnectionData : RenraNexUserData<Connection>
    {
        public ConnectionData()
        {

        }

        public ConnectionData(Connection connection) : base(connection, connection.StructureId)
        {

        }

        protected override Connection GetProjectObject(RenraNexProject project)
        {
            // The connection is found in two steps: first the structure by StructureId, then the
            // connection inside that structure by RenraNexObjectId.
            var structure = project.Structures[StructureId];
            return structure.Connections[RenraNexObjectId];
        }
    }
}
