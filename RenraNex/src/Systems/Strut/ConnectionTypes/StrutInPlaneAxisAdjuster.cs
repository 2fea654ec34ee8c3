using STUDIO.Core.Conditions;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Utility;

namespace RenraNex.Systems.Strut.ConnectionTypes
{
    /// <summary>
    /// Adjusts strut in-plane connections so members connect only at
    /// the center-line, web-to-web.
    /// </summary>
    public class StrutInPlaneAxisAdjuster : AxisAdjuster
    {
        /// <inheritdoc/>
        public override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            // actors
            var tol = RenraNexProject.ActiveProject.DistanceTolerance;
            var beAtStart = IsAtStart(member, connection);
            var other = connection.GetOtherMember(member);
            // By default the member extends toward the far side of the connection: high points
            // when at its start, low points when at its end.
            var point = beAtStart ? YYPoint.HighStart_HighEnd : YYPoint.LowStart_LowEnd;
            // if other is a terminal connection and member is highest priority, update point
            if (MemberConnection.IsTerminal.Check(other, connection, true, true) && MemberConnection.IsHighestPriority.Check(member, connection))
            {
                point = beAtStart ? YYPoint.LowStart_LowEnd : YYPoint.HighStart_HighEnd;
            }
            // The zero offset keeps the end exactly on the chosen point pair, with no clearance.
            ExtendTo(point, 0, member, connection, tol, ref startExtension, ref endExtension);
        }

        /// <inheritdoc/>
        public override ICondition<MemberConnection.MemberConnectionPair> Condition { get; set; } = new MemberConnection.IsTerminal();
    }
}
