/*
 * Resolves named XXPoint locations for an out-of-plane connection; OutOfPlaneAxisAdjuster uses its
 * corner points to size extensions. Corners intersect a left or right plane of each member, taken
 * at that member's connection parameter, with the connection plane. AxisEnd returns the member's
 * axis endpoint whose analytical counterpart lies within the connection's distance tolerance of
 * the connection point. Overlap start and end take the extreme, by the member's axis parameter, of
 * those corners and the axis end that fall inside both members' axis domains, and return null when
 * none do.
 */
using RenraNex.Connections.DetailGenerators;
using RenraNex.Model;
using RenraNex.Operations;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Connections.Types
{
    [Serializable]
    [JsonDerivedType(typeof(OutOfPlaneNormalConnectionType), "RenraNex.Connections.Types.OutOfPlaneNormalConnectionType")]
    public class OutOfPlaneNormalConnectionType : ConnectionType
    {
        #region Constructors
        public OutOfPlaneNormalConnectionType()
        {
            Name = "Out of Plane Normal";
        }
        #endregion



        #region Private
        /// <summary>
        /// The first side in each corner name applies to member and the second to otherMember;
        /// unknown locations throw NotImplementedException.
        /// </summary>
        public static Point3d GetPointAt(XXPoint location, Members.Member member, Connection connection)
        {
            Members.Member otherMember = connection.GetOtherMember(member);
            Point3d newPt;
            switch (location)
            {
                case XXPoint.LeftLeft:
                    newPt = GetPoint(connection, member, otherMember, Members.XJustification.Left, Members.XJustification.Left);
                    break;
                case XXPoint.LeftRight:
                    newPt = GetPoint(connection, member, otherMember, Members.XJustification.Left, Members.XJustification.Right);
                    break;
                case XXPoint.RightRight:
                    newPt = GetPoint(connection, member, otherMember, Members.XJustification.Right, Members.XJustification.Right);
                    break;
                case XXPoint.RightLeft:
                    newPt = GetPoint(connection, member, otherMember, Members.XJustification.Right, Members.XJustification.Left);
                    break;
                case XXPoint.OverlapStart:
                    // FirstOrDefault gives null when no candidate passes the domain filter, so
                    // callers of the overlap locations must handle a null point.
                    newPt = GetAllPointsWithinAxesDomains(member, connection)
                            .OrderBy(member.Axis.ParameterAtPoint)
                            .FirstOrDefault();
                    break;
                case XXPoint.OverlapEnd:
                    newPt = GetAllPointsWithinAxesDomains(member, connection)
                            .OrderByDescending(member.Axis.ParameterAtPoint)
                            .FirstOrDefault();
                    break;
                case XXPoint.AxisEnd:
                    newPt = GetAxisEndPoint(member, connection);
                    break;
                default:
                    throw new NotImplementedException();
            }
            return newPt;
        }

        private static Point3d GetPoint(Connection connection, Members.Member member1, Members.Member member2, Members.XJustification xJustification1, Members.XJustification xJustification2)
        {
            // Each member's plane comes from its own parameter on the connection.
            Plane pln1 = member1.GetPlane(xJustification1, connection.GetConnectionParameter(member1.Id));
            Plane pln2 = member2.GetPlane(xJustification2, connection.GetConnectionParameter(member2.Id));
            Plane cnPln = connection.GetConnectionPlane();
            PlanePlanePlane.Intersect(pln1, pln2, cnPln, out Point3d pt);
            return pt;
        }

        private static Point3d GetAxisEndPoint(Members.Member member, Connection connection)
        {
            // The start is tested first, so if both analytical ends lie within tolerance the axis
            // Start is returned; if neither does, the result is null.
            if (member.Axis.Analytical.Start.DistanceTo(connection.GetConnectionPoint(member.Id)) < connection.DistanceTolerance)
                return member.Axis.Start;
            if (member.Axis.Analytical.End.DistanceTo(connection.GetConnectionPoint(member.Id)) < connection.DistanceTolerance)
                return member.Axis.End;
            return null;
        }

        private static IEnumerable<Point3d> GetAllPointsWithinAxesDomains(Members.Member member, Connection connection)
        {
            var allPt = GetAllPoints(member, connection);
            var dom = Domain.Normal;
            var otherMember = connection.GetOtherMember(member);
            // A point is kept only when its parameter on both members' axes gets a positive
            // TestNumberInclusion result against Domain.Normal.
            return allPt.Where(p => dom.TestNumberInclusion(member.Axis.ParameterAtPoint(p)) > 0 && dom.TestNumberInclusion(otherMember.Axis.ParameterAtPoint(p)) > 0);
        }

        /// <summary>
        /// Only corner locations and AxisEnd are requested, never the overlap ones, so GetPointAt
        /// does not call back into this method; a null axis end is dropped.
        /// </summary>
        private static IEnumerable<Point3d> GetAllPoints(Members.Member member, Connection connection)
        {
            // Include the connection member's axis end when creating axis end shapes
            return new List<Point3d>
                {
                    GetPointAt(XXPoint.LeftLeft, member, connection),
                    GetPointAt(XXPoint.LeftRight, member, connection),
                    GetPointAt(XXPoint.RightRight, member, connection),
                    GetPointAt(XXPoint.RightLeft, member, connection),
                    GetAxisEndPoint(member, connection)
                }.Where(p => p != null);
        }

        #endregion
    }
}
