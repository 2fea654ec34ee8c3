/*
 * Sets how far a CRC member's end is extended where it terminates at a stud through a
 * CrcStudConnectionType. It takes a point on the stud from YYPointHelper and measures it along the
 * member's extension ray. It writes that distance into the start or end extension, whichever end
 * meets the connection. With pass-through off, the end stops short by the clearance plus the
 * stud's material thickness.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Logging;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Systems.CRC.ConnectionTypes;
using RenraNex.Systems.CRC.MemberTypes;

namespace RenraNex.Systems.CRC.Details
{
    public class CrcStudAxisAdjuster : AxisAdjuster
    {
        public double Clearance { get; set; }

        /// <summary>
        /// By default, applies only where the member ends at the connection.
        /// </summary>
        public override ICondition<MemberConnectionPair> Condition { get; set; } = new IsTerminal();

        public CrcStudAxisAdjuster()
        {
        }

        public override void GetExtension(Member member, Connection connection, ref double startExtension,
            ref double endExtension)
        {
            // Any other member type, partner type or connection type leaves both extensions
            // unchanged.
            if (member.MemberType is not CrcMemberType) return;
            if (connection.GetOtherMember(member).MemberType is not StudMemberType studMemberType) return;
            if (connection.ConnectionType is not CrcStudConnectionType crcStudConnectionType) return;

            var distanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
            var angularTolerance = RenraNexProject.ActiveProject.AngularTolerance;

            var isAtStart = IsAtStart(member, connection);
            var rayLine = GetExtensionRay(member, connection);

            var crcTerminatesIntoBottom = TerminatesIntoBottom.Check(member, connection);

            // BottomTop is used only when the CRC terminates into the bottom and pass-through is
            // on; every other case uses BottomBottom.
            Point3d pt;
            if (!crcTerminatesIntoBottom)
            {
                if (crcStudConnectionType.PassThroughAtCrcEnds)
                {
                    pt = YYPointHelper.GetPointAt(YYPoint.BottomBottom, member, connection, distanceTolerance);
                }
                else
                {
                    pt = YYPointHelper.GetPointAt(YYPoint.BottomBottom, member, connection, distanceTolerance);
                }
            }
            else
            {
                if (crcStudConnectionType.PassThroughAtCrcEnds)
                {
                    pt = YYPointHelper.GetPointAt(YYPoint.BottomTop, member, connection, distanceTolerance);
                }
                else
                {
                    pt = YYPointHelper.GetPointAt(YYPoint.BottomBottom, member, connection, distanceTolerance);
                }
            }

            // Without a point, both extensions keep their incoming values.
            if (pt == null) return;

            var extension = rayLine.ParameterAtPoint(pt);
            if (!crcStudConnectionType.PassThroughAtCrcEnds)
            {
                // Example: clearance 0.125 and stud thickness 0.05 pull the end back 0.175 from
                // the point.
                extension -= Clearance + studMemberType.MaterialThickness;
            }

            if (isAtStart)
            {
                startExtension = extension;
            }
            else
            {
                endExtension = extension;
            }
        }

        public override void Scale(double factor)
        {
            // Clearance is a length, so it scales with the model.
            Clearance *= factor;

            base.Scale(factor);
        }
    }
}
