using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using RenraNex.Connections;
using RenraNex.Projects;

namespace RenraNexRhino.Data
{
    /// <summary>
    /// A class that represents a Rhino UserData object used to store RenraNex data about a RhinoObject representing a RenraNex Connection.
    /// </summary>
    [System.Runtime.InteropServices.Guid("19323506-f995-4ffb-ad84-8a4b1b3a3061")]
    public class ConnectionData : RenraNexUserData<Connection>
    {
        /// <summary>
        /// Creates an instance of an empty <see cref="ConnectionData"/>.
        /// </summary>
        public ConnectionData() : base()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="ConnectionData"/>.
        /// </summary>
        /// <param name="connection"><see cref="Connection"/> of data.</param>
        public ConnectionData(Connection connection) : base(connection, connection.StructureId)
        {
        }

        /// <summary>
        /// Finds the connection by structure id and then by object id; both must exist in the
        /// project.
        /// </summary>
        protected override Connection GetProjectObject(RenraNexProject project)
        {
            return project.Structures[StructureId].Connections[RenraNexObjectId];
        }
    }
}
