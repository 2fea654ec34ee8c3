/*
 * Extends or trims the connected end of a stud member so it reaches the other member at an
 * in-plane connection. GetExtension works out which axis end is at the connection and casts a ray
 * outward from that end of the segment's analytical axis. It measures the extension as a parameter
 * along that ray. GenerateDetail applies the result to the segment's start or end and then
 * re-parameterizes the member. By default this runs only for terminal members.
 */
using STUDIO.Core.Conditions;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections.Types;
using RenraNex.Members;
using Line=STUDIO.Core.Geometry.Line;
using Point=STUDIO.Core.Geometry.Point3d;
using Vector=STUDIO.Core.Geometry.Vector3d;

namespace RenraNex.Connections.StudInPlane
{
    [System.Serializable]
    [JsonDerivedType(typeof(StudInPlaneAxisAdjuster), "RenraNex.Connections.StudInPlane.StudInPlaneAxisAdjuster")]
    public class StudInPlaneAxisAdjuster : ConnectionMemberDetail
    {
        public override ICondition<MemberConnectionPair> Condition { get; set; } = new IsTerminal();
        /// <summary>
        /// Added past the middle reference point when the members meet at a non-right angle.
        /// </summary>
        public double DimpleExtension { get; set; } = 0.5;
        /// <summary>
        /// Pulled back from the far face, only in the orthogonal case and only for the
        /// highest-priority member.
        /// </summary>
        public double PerpendicularClearance { get; set; } = 0.0625;
        /// <summary>
        /// Passed to the orthogonality test; it is not changed by Scale.
        /// </summary>
        public double AngularTolerance { get; set; } = 0.01;

        public StudInPlaneAxisAdjuster() { }
        
        public StudInPlaneAxisAdjuster(double dimpleExtension, double perpendicularClearance, double angularTolerance)
        {
            DimpleExtension = dimpleExtension;
            PerpendicularClearance = perpendicularClearance;
            AngularTolerance = angularTolerance;
        }

        protected override void GenerateDetail(Member member, Connection connection)
        {
            GetExtension(member, connection, out MemberSegment segment, out double extension, out bool atStart);
            if (atStart) segment.SetStartExtension(extension);
            else segment.SetEndExtension(extension);
            // Runs after the extension is set, so the parameterization reflects the new segment
            // extent.
            member.UpdateParameterization();
        }

        private void GetExtension (Member member, Connection connection, out MemberSegment segment, out double extension, out bool atStart)
        {
            segment = connection.GetInvolvedSegment(member.Id);
            Point localTip = connection.GetConnectionPoint(member.Id);
            // The start is chosen only when the connection point is strictly closer to Start; a
            // tie picks the end.
            atStart = localTip.DistanceTo(member.Axis.End) > localTip.DistanceTo(member.Axis.Start);
            Vector memberDirection = connection.GetLocalMemberDirection(member.Id);
            // At the start the direction is reversed, so the ray points away from the member body
            // from whichever end is used.
            Line drivingRay = atStart ? new Line(segment.AnalyticalAxis.Start, memberDirection.Reverse()) : new Line(segment.AnalyticalAxis.End, memberDirection);
            if (IsOrthogonal.Check(member, connection, AngularTolerance))
            {
                //Member directions are orthogonal -> Project on other member's axis
                List<Point> points = new List<Point>(2){InPlaneNormalConnectionType.GetPointAt(YYPoint.BottomBottom, member, connection), InPlaneNormalConnectionType.GetPointAt(YYPoint.TopTop, member, connection) };
                // Takes the farther of the two corner points, so the member reaches past both of
                // them. For example, ray parameters 2.0 and 2.5 give 2.5.
                extension = points.Max(drivingRay.ParameterAtPoint);
                if (!IsHighestPriority.Check(member, connection)) return;
                // For the highest-priority member, 2.5 minus a clearance of 0.0625 minus an
                // other-stud thickness of 0.054 gives 2.3835.
                extension -= PerpendicularClearance;
                // If the other member is not a stud, only the clearance is subtracted.
                if (connection.GetOtherMember(member).MemberType is not StudMemberType otherMemberType) return;
                extension -= otherMemberType.MaterialThickness;
                return;
            }

            //Angle between members is < or > 90 degrees 
            Point point = InPlaneNormalConnectionType.GetPointAt(YYPoint.MiddleMiddle, member, connection);
            // For example, a middle point at ray parameter 3.0 with a DimpleExtension of 0.5 gives
            // an extension of 3.5.
            extension = drivingRay.ParameterAtPoint(point) + DimpleExtension;
        }

        public override void Scale(double factor)
        {
            DimpleExtension *= factor;
            PerpendicularClearance *= factor;
            base.Scale(factor);
        }
    }
}
