/*
 * Contract for producing connections either among a whole set of members or between one member and
 * a set of others.
 */
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Connections.ConnectionGenerators
{
    using Members;

    public interface IConnectionGenerator
    {
        List<Connection> GenerateConnections(IEnumerable<Member> members);
        List<Connection> GenerateConnections(Member member, IEnumerable<Member> otherMembers);
    }
}
