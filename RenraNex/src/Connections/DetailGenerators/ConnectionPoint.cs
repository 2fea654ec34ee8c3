/*
 * Finds reference points where two members meet by intersecting planes: member face planes,
 * justified axis planes or profile end planes, each cut against the connection plane in
 * CornerInternal. InConnectionArea checks that a point lies within the bounding planes of every
 * member in the connection. AxisEnd and OverlapExtreme use it to filter candidate points before
 * picking one. IsAtStart decides which end of a member's involved segment faces the connection,
 * and XEnd uses it to choose the end plane.
 */
using RenraNex.Members;
using RenraNex.Members.Helpers;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.DetailGenerators
{
    public static class ConnectionPoint
    {
        /// <summary>
        /// Returns false as soon as the point lies more than tolerance behind any kept plane of any
        /// member, so it must be inside, or within tolerance of, every member's planes; with no
        /// members the result is true. Example: with tolerance 0.01, a point 0.005 behind a face
        /// passes and one 0.02 behind fails.
        /// </summary>
        public static bool InConnectionArea(Point3d p, Connection c, double tolerance)
        {
            foreach (var member in c.Members)
            {
                double t = c.GetConnectionParameter(member.Id);
                var seg = c.GetInvolvedSegment(member.Id);
                var provider = new MemberGeometryProvider();
                var normal = c.GetPlanarConnectionNormal();

                // There are four face planes at the member's connection parameter and two profile
                // planes at the ends of the involved segment. One plane of each opposing pair is
                // flipped so that the test below can read negative relative Z as outside for all
                // of them. Planes whose normal gives |dot| of 0.9 or more with the connection
                // normal are dropped, which leaves the area unbounded along that normal.
                var planes = new List<Plane>
                {
                    member.GetPlane(XJustification.Left, t),
                    member.GetPlane(XJustification.Right, t).Flip(true),
                    member.GetPlane(YJustification.Bottom, t),
                    member.GetPlane(YJustification.Top, t).Flip(true),
                    provider.GetProfilePlaneAtParameter(member, seg, 0).Flip(true),
                    provider.GetProfilePlaneAtParameter(member, seg, 1)
                }
                .Where(a => Math.Abs(a.Z.Dot(normal)) < 0.9)//Don't include side cap planes
                .ToList();

                if (planes.Any(pl => pl.GetRelativeCoordinatesOf(p).Z < -tolerance))
                    return false;

            }

            return true;
        }

        /// <summary>
        /// Each Corner overload takes the chosen face plane of a and of b at their connection
        /// parameters and returns where both meet the connection plane. The overloads differ only
        /// in which justification kinds are paired.
        /// </summary>
        public static Point3d Corner(Connection c, Member a, Member b,
            XJustification ax, XJustification bx)
        {
            var p1 = a.GetPlane(ax, c.GetConnectionParameter(a.Id));
            var p2 = b.GetPlane(bx, c.GetConnectionParameter(b.Id));
            return CornerInternal(c, p1, p2);
        }

        public static Point3d Corner(Connection c, Member a, Member b,
            XJustification ax, YJustification by)
        {
            var p1 = a.GetPlane(ax, c.GetConnectionParameter(a.Id));
            var p2 = b.GetPlane(by, c.GetConnectionParameter(b.Id));
            return CornerInternal(c, p1, p2);
        }

        public static Point3d Corner(Connection c, Member a, Member b,
            YJustification ay, YJustification by)
        {
            var p1 = a.GetPlane(ay, c.GetConnectionParameter(a.Id));
            var p2 = b.GetPlane(by, c.GetConnectionParameter(b.Id));
            return CornerInternal(c, p1, p2);
        }

        /// <summary>
        /// This is the last step shared by every corner method: the point common to the two member
        /// planes and the connection plane.
        /// </summary>
        private static Point3d CornerInternal(Connection c, Plane p1, Plane p2)
        {
            var pl = c.GetConnectionPlane();
            PlanePlanePlane.Intersect(p1, p2, pl, out Point3d result);
            return result;
        }

        /// <summary>
        /// Gets corner points where the flanges follow the section justifications specified.
        /// </summary>
        public static Point3d JustifiedXX(Connection c, Member a, Member b,
            double aJust, double aOff, double bJust, double bOff)
        {
            // Works like Corner, but the planes come from AxisUtilities with numeric justification
            // values and are shifted by the given offsets before the intersection.
            var p1 = AxisUtilities.GetXPlane(a, aJust, c.GetConnectionParameter(a.Id))
                .Offset(aOff);
            var p2 = AxisUtilities.GetXPlane(b, bJust, c.GetConnectionParameter(b.Id))
                .Offset(bOff);

            return CornerInternal(c, p1, p2);
        }

        public static Point3d JustifiedXY(Connection c, Member x, Member y,
            double xJust, double xOff, double yJust, double yOff)
        {
            var p1 = AxisUtilities.GetXPlane(x, xJust, c.GetConnectionParameter(x.Id))
                .Offset(xOff);
            var p2 = AxisUtilities.GetYPlane(y, yJust, c.GetConnectionParameter(y.Id))
                .Offset(yOff);

            return CornerInternal(c, p1, p2);
        }

        public static Point3d JustifiedYY(Connection c, Member a, Member b,
                    double aJust, double aOff, double bJust, double bOff)
        {
            var p1 = AxisUtilities.GetYPlane(a, aJust, c.GetConnectionParameter(a.Id))
                .Offset(aOff);
            var p2 = AxisUtilities.GetYPlane(b, bJust, c.GetConnectionParameter(b.Id))
                .Offset(bOff);

            return CornerInternal(c, p1, p2);
        }

        /// <summary>
        /// Gets the point where a flange end plane intersects a flange face plane.
        /// for extending constructions to other flange ends at angled connections.
        /// </summary>
        public static Point3d XEnd(Connection c, Member a, Member b, XJustification x)
        {
            //Flange face
            var pa = a.GetPlane(x, c.GetConnectionParameter(a.Id));
            //Flange end
            var provider = new MemberGeometryProvider();
            // Uses parameter 0, the profile plane at the segment start, when that end is nearer
            // the connection point; otherwise it uses 1.
            var f = IsAtStart(b, c) ? 0 : 1;
            var pb = provider.GetProfilePlaneAtParameter(b, c.GetInvolvedSegment(b.Id), f);
            return CornerInternal(c, pa, pb);
        }

        /// <summary>
        /// The candidates are the two axis ends, projected onto the xJust plane and then the yJust
        /// plane when these are given. The result is the candidate inside the connection area that
        /// lies nearest the member's connection point, or the default when none passes.
        /// </summary>
        public static Point3d AxisEnd(Member m, Connection c, double tolerance,
            XJustification? xJust = null, YJustification? yJust = null)
        {
            var cp = c.GetConnectionPoint(m.Id);
            var candidates = new List<Point3d> { m.Axis.Start, m.Axis.End };
            var param = c.GetConnectionParameter(m.Id);
            if (xJust != null)
            {
                var p = m.GetPlane(xJust.Value, param);
                candidates = candidates.Select(p.Project).ToList();
            }
            if (yJust != null)
            {
                var p = m.GetPlane(yJust.Value, param);
                candidates = candidates.Select(p.Project).ToList();
            }

            return candidates
                .Where(p => InConnectionArea(p, c, tolerance))
                .OrderBy(p => p.DistanceTo(cp))
                .FirstOrDefault();

        }

        //Used to figure out which end of the member is "leading"
        //(assumes the member and profile are straight)
        public static bool IsAtStart(Member m, Connection c)
        {
            var cp = c.GetConnectionPoint(m.Id);
            var seg = c.GetInvolvedSegment(m.Id);

            // A tie in distance gives false, so the end is used. Example: a connection point 0.2
            // from the segment start and 3.0 from its end gives true.
            return seg.Axis.Start.DistanceTo(cp) < seg.Axis.End.DistanceTo(cp);
        }

        /// <summary>
        /// Gets the point where the orderByMember axis is at a high or low parameter
        /// </summary>
        public static Point3d OverlapExtreme(Member orderByMember, Connection c, IEnumerable<Point3d> candidates,
            bool pickLow, double tolerance)
        {
            // OfType drops null candidates, such as points a helper could not find, and the rest
            // are sorted by parameter on orderByMember's axis. Example: parameters 0.30, 0.45 and
            // 0.50 give 0.30 when pickLow and 0.50 otherwise.
            IEnumerable<Point3d> all = candidates.OfType<Point3d>()
                .Where(p => InConnectionArea(p, c, tolerance))
                .OrderBy(orderByMember.Axis.ParameterAtPoint);
            if (!pickLow)
                all = all.Reverse();

            return all.FirstOrDefault();
        }

    }
}
