/*
 * Takes member types, connection types, members and connections as separate batches for building a
 * structure.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Structures
{
    public interface IStructureBuilder
    {
        void AddMemberTypes(IEnumerable<IMemberType> memberTypes);
        void AddConnectionTypes(IEnumerable<IConnectionType> connectionTypes);
        void AddMembers(IEnumerable<Member> members);
        void AddConnections(IEnumerable<Connection> connections);
    }
}
