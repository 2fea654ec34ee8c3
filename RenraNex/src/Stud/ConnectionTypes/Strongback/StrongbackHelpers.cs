/*
 * Sorts a connection's members into flange and web roles. It compares each member's local normal
 * with the connection's planar normal through their absolute dot product. The Get methods return
 * the first member of the connection that passes the matching test.
 */
using System;
using System.Linq;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Geometry;

namespace RenraNex.Stud.ConnectionTypes.Strongback;

internal static class StrongbackHelpers
{
    /// <summary>
    /// First throws when no member passes the flange test.
    /// </summary>
    internal static Member GetFlangeMember(Connection connection)
    {
        return connection.Members.First(m => IsFlangeMember(m, connection));
    }
    
    internal static Member GetWebMember(Connection connection)
    {
        return connection.Members.First(m => IsWebMember(m, connection));
    }

    /// <summary>
    /// A nearly perpendicular normal (absolute dot below 0.1) marks a flange. Members scoring
    /// between 0.1 and 0.9 are neither flange nor web.
    /// </summary>
    internal static bool IsFlangeMember(Member member, Connection connection)
    {
        var memberNormal = connection.GetLocalMemberNormal(member.Id);
        var connectionNormal = connection.GetPlanarConnectionNormal();
        var dot = Math.Abs(memberNormal.Dot(connectionNormal));
        return dot < 0.1;
    }
    
    /// <summary>
    /// A nearly parallel normal (absolute dot above 0.9) marks a web, and the absolute value lets
    /// an opposite-facing normal count too.
    /// </summary>
    internal static bool IsWebMember(Member member, Connection connection)
    {
        var memberNormal = connection.GetLocalMemberNormal(member.Id);
        var connectionNormal = connection.GetPlanarConnectionNormal();
        var dot = Math.Abs(memberNormal.Dot(connectionNormal));
        return dot > 0.9;
    }
}
