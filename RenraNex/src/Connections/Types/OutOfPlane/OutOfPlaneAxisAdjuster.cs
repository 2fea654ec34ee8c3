/*
 * Extends the end of a member's involved segment that lies nearest the connection out to the other
 * member's side faces, then updates the member's parameterization. GetExtension measures four
 * left/right corner points from OutOfPlaneNormalConnectionType along a line leaving that end. The
 * default IsTerminal condition limits the detail to members that end at the connection.
 */
using RenraNex.Conditions.MemberConnection;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.Types.OutOfPlane
{
    [Serializable]
    [JsonDerivedType(typeof(OutOfPlaneAxisAdjuster), "RenraNex.Connections.Types.OutOfPlane.OutOfPlaneAxisAdjuster")]
    public class OutOfPlaneAxisAdjuster : ConnectionMemberDetail
    {

        protected override void GenerateDetail(Member member, Connection connection)
        {
            GetExtension(member, connection, out var segment, out var extension, out var atStart);
            if (atStart)
                segment.SetStartExtension(extension);
            else
                segment.SetEndExtension(extension);

            member.UpdateParameterization();
        }

        private void GetExtension(Member member, Connection connection, out MemberSegment segment, out double extension, out bool atStart)
        {
            segment = connection.GetInvolvedSegment(member.Id);
            var connectionPoint = connection.GetConnectionPoint(member.Id);
            // The start is chosen only when the connection point is strictly closer to it; a tie
            // extends the end.
            atStart = connectionPoint.DistanceTo(segment.AnalyticalAxis.End) > connectionPoint.DistanceTo(segment.AnalyticalAxis.Start);

            // pt1 crosses the member's left face with both of the other member's faces; pt2 does
            // the same for its right face.
            var pt1 = new List<Point3d>(2)
            {
                OutOfPlaneNormalConnectionType.GetPointAt(XXPoint.LeftLeft, member, connection),
                OutOfPlaneNormalConnectionType.GetPointAt(XXPoint.LeftRight, member, connection)
            };
            var pt2 = new List<Point3d>(2)
            {
                OutOfPlaneNormalConnectionType.GetPointAt(XXPoint.RightRight, member, connection),
                OutOfPlaneNormalConnectionType.GetPointAt(XXPoint.RightLeft, member, connection)
            };

            // Make the "Line" opposite direction of the segment we want to extend (so we always extend it positive)
            var line = atStart ? new Line(segment.AnalyticalAxis.Start, segment.Direction.Reverse(), 1) : new Line(segment.AnalyticalAxis.End, segment.Direction, 1);
            // Each face takes its farthest point, then the smaller of the two wins: parameters 0.2
            // and 0.5 give 0.5, 0.3 and 0.4 give 0.4, so the extension is 0.4.
            extension = Math.Min(pt1.Max(line.ParameterAtPoint), pt2.Max(line.ParameterAtPoint));
        }

        #region IScalable
        public override void Scale(double factor)
        {
            Condition.Scale(factor);
            base.Scale(factor);
        }
        #endregion

        public override ICondition<MemberConnectionPair> Condition { get; set; } = new IsTerminal();

    }


}
