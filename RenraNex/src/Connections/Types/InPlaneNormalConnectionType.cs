/*
 * Resolves named YYPoint locations for an in-plane connection between a member and the
 * connection's other member. Corner locations intersect one Y-justified plane of each member,
 * taken at that member's connection parameter, with the connection plane. Axis-end locations
 * project the member's nearer axis endpoint onto a Y-justified face. Overlap start and end pick
 * the extreme candidate along the member's axis. GetOverlapPoints chooses those candidates by
 * which member terminates at the connection and whether it terminates into the top, and it builds
 * them by calling GetPointAt again, so its lists hold only corner and axis-end locations.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Connections.DetailGenerators;
using RenraNex.Model;
using RenraNex.Operations;
using RenraNex.Conditions.MemberConnection;

namespace RenraNex.Connections.Types
{
    [Serializable]
    [JsonDerivedType(typeof(InPlaneNormalConnectionType), "RenraNex.Connections.Types.InPlaneNormalConnectionType")]
    public class InPlaneNormalConnectionType : ConnectionType
    {


        #region Constructors
        public InPlaneNormalConnectionType()
        {
            Name = "In Plane Normal";
        }
        #endregion



        #region Private
        /// <summary>
        /// The first justification in each corner name applies to member and the second to
        /// otherMember, so BottomTop meets member's bottom plane with the other member's top plane;
        /// any location without a case throws NotImplementedException.
        /// </summary>
        public static Point3d GetPointAt(YYPoint location, Members.Member member, Connection connection)
        {
            Members.Member otherMember = connection.GetOtherMember(member);
            Point3d newPt;
            switch (location)
            {
                case YYPoint.BottomTop:
                    newPt = GetIntersectionPoint(connection, member, otherMember, Members.YJustification.Bottom, Members.YJustification.Top);
                    break;
                case YYPoint.BottomBottom:
                    newPt = GetIntersectionPoint(connection, member, otherMember, Members.YJustification.Bottom, Members.YJustification.Bottom);
                    break;
                case YYPoint.TopTop:
                    newPt = GetIntersectionPoint(connection, member, otherMember, Members.YJustification.Top, Members.YJustification.Top);
                    break;
                case YYPoint.TopBottom:
                    newPt = GetIntersectionPoint(connection, member, otherMember, Members.YJustification.Top, Members.YJustification.Bottom);
                    break;
                case YYPoint.MiddleMiddle:
                    newPt = GetIntersectionPoint(connection, member, otherMember, Members.YJustification.Middle, Members.YJustification.Middle);
                    break;
                case YYPoint.OverlapStart:
                    // Every branch of GetOverlapPoints yields four candidates, so First always has
                    // a point to return; OverlapStart takes the lowest axis parameter and
                    // OverlapEnd the highest.
                    newPt = GetOverlapPoints(member, connection)
                            .OrderBy(member.Axis.ParameterAtPoint)
                            .First();
                    break;
                case YYPoint.OverlapEnd:
                    newPt = GetOverlapPoints(member, connection)
                            .OrderByDescending(member.Axis.ParameterAtPoint)
                            .First();
                    break;
                case YYPoint.AxisEndBottom:
                    newPt = GetAxisEndPoint(member, connection, Members.YJustification.Bottom);
                    break;
                case YYPoint.AxisEndMiddle:
                    newPt = GetAxisEndPoint(member, connection, Members.YJustification.Middle);
                    break;
                case YYPoint.AxisEndTop:
                    newPt = GetAxisEndPoint(member, connection, Members.YJustification.Top);
                    break;
                default:
                    throw new NotImplementedException();
            }
            return newPt;
        }

        private static Point3d GetIntersectionPoint(Connection connection, Members.Member member1, Members.Member member2, Members.YJustification yJustification1, Members.YJustification yJustification2)
        {

            // Each member's plane is taken at its own parameter on the connection, not at a shared
            // one.
            double param1 = connection.GetConnectionParameter(member1.Id);
            Plane pln1 = member1.GetPlane(yJustification1, param1);

            double param2 = connection.GetConnectionParameter(member2.Id);
            Plane pln2 = member2.GetPlane(yJustification2, param2);

            Plane cnPln = connection.GetConnectionPlane();

            PlanePlanePlane.Intersect(pln1, pln2, cnPln, out Point3d pt);
            return pt;
        }

        private static Point3d GetAxisEndPoint(Members.Member member, Connection connection, Members.YJustification justification)
        {
            // get the closest axis endpoint projected to the member face
            Point3d pt = new List<Point3d> { member.Axis.Start, member.Axis.End }
                    .OrderBy(pt => pt.DistanceTo(connection.GetConnectionPoint(member.Id))).First();

            // OrderBy is stable, so when both axis ends are equally far from the connection point
            // the axis Start is the one projected.
            double param = connection.GetConnectionParameter(member.Id);
            Plane memberFace = member.GetPlane(justification, param);
            return memberFace.Project(pt);

        }

        private static IEnumerable<Point3d> GetOverlapPoints(Members.Member member, Connection connection)
        {
            var otherMember = connection.GetOtherMember(member);
            List<YYPoint> connPts = new List<YYPoint>();
            List<YYPoint> axisEnds = new List<YYPoint>();

            //member doesn't end at connection
            if (!IsTerminal.Check(member, connection))
            {
                //neither member ends at connection, do 4 corners only
                if (!IsTerminal.Check(otherMember, connection))
                {
                    // Neither member ends here, so the overlap is bounded by the four crossings of
                    // both members' top and bottom planes.
                    connPts.AddRange([YYPoint.BottomBottom, YYPoint.BottomTop, YYPoint.TopBottom, YYPoint.TopTop]);
                }
                //other member is the terminal one
                else
                {
                    if (TerminatesIntoTop.Check(otherMember, connection))
                    {
                        // When the other member terminates into the top, member's top plane is
                        // crossed with both of the other's faces, and the other member's axis end
                        // is added at its bottom and top.
                        connPts.AddRange([YYPoint.TopBottom, YYPoint.TopTop]);
                        axisEnds.AddRange([YYPoint.AxisEndBottom, YYPoint.AxisEndTop]);
                    }
                    else
                    {
                        connPts.AddRange([YYPoint.BottomBottom, YYPoint.BottomTop]);
                        axisEnds.AddRange([YYPoint.AxisEndBottom, YYPoint.AxisEndTop]);
                    }
                }
            }
            //member is the terminal one
            else
            {
                if (TerminatesIntoTop.Check(member, connection))
                {
                    // Member itself ends here: both of its faces are crossed with the other
                    // member's top (or, in the else branch, bottom) plane, and member's own axis
                    // end is projected onto its bottom and top faces.
                    connPts.AddRange([YYPoint.BottomTop, YYPoint.TopTop, YYPoint.AxisEndBottom, YYPoint.AxisEndTop]);
                }
                else
                {
                    connPts.AddRange([YYPoint.BottomBottom, YYPoint.TopBottom, YYPoint.AxisEndBottom, YYPoint.AxisEndTop]);
                }
            }

            // Both selections are lazy and run when AddRange enumerates them; axisEnds is resolved
            // against otherMember, so those points come from the other member's axis and faces.
            var connectionPoints = connPts.Select(loc => GetPointAt(loc, member, connection));
            var axisEndPoints = axisEnds.Select(loc => GetPointAt(loc, otherMember, connection));

            var overlapPoints = new List<Point3d>();
            overlapPoints.AddRange(connectionPoints);
            overlapPoints.AddRange(axisEndPoints);

            return overlapPoints;
        }

        #endregion
    }
}
