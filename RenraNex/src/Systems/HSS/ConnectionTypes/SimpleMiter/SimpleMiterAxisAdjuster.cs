/*
 * Extends a member of a terminal HSS connection to its partner and cuts the member's end with a
 * miter plane taken from the partner's top or bottom face. Members for which IsHighestPriority
 * holds are left untouched.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Systems.HSS.Features;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Utility;

namespace RenraNex.Systems.HSS.ConnectionTypes.SimpleMiter
{
    /// <summary>
    /// Adjusts HSS connections so members
    /// appropriately mate with their partners.
    /// </summary>
    public class SimpleMiterAxisAdjuster : AxisAdjuster
    {
        /// <inheritdoc/>
        public override void GetExtension(Member member, Connection connection, ref double startExtension, ref double endExtension)
        {
            // Highest-priority members return early, so no extension and no Miter are added for
            // them.
            if (MemberConnection.IsHighestPriority.Check( member, connection)) {
                return;
            }
            // actors
            var tol = RenraNexProject.ActiveProject.DistanceTolerance;
            // At the member's start it extends to LowStart_LowEnd, otherwise to HighStart_HighEnd,
            // both with an offset of 0.
            var extensionPoint = IsAtStart(member, connection)
                ? YYPoint.LowStart_LowEnd
                : YYPoint.HighStart_HighEnd;
            ExtendTo(extensionPoint, 0, member, connection, tol, ref startExtension, ref endExtension);

            // add a miter based on the location and angle
            var location = connection.GetConnectionParameter(member.Id);

            // The partner's top plane is used when this member terminates into its top; otherwise
            // its bottom plane is used.
            var justPlane = MemberConnection.TerminatesIntoTop.Check(member, connection)
                ? YJustification.Top
                : YJustification.Bottom;
            var other = connection.GetOtherMember(member);
            var otherLocation = connection.GetConnectionParameter(other.Id);
            // The plane is sampled at the partner's own connection parameter, not at this member's
            // parameter.
            var plane = other.GetPlane(justPlane, otherLocation);

            var miter = new Miter(plane, location, OperationSource.Connection, connection.Id);
            // Each call that gets past the priority check appends one Miter, located at this
            // member's connection parameter and tagged with the connection's Id as its creator.
            member.Operations.Add(miter);
        }

        /// <inheritdoc/>
        public override ICondition<MemberConnection.MemberConnectionPair> Condition { get; set; } = new MemberConnection.IsTerminal();
    }
}
