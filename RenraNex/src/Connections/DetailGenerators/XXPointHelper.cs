/*
 * Maps each XXPoint value to a point at a connection, using the member and the other member of the
 * connection. Corner, end and axis-end values call ConnectionPoint directly. Overlap values first
 * compute a group of those corner points and then pick the lowest or highest one along the member
 * axis.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.DetailGenerators
{
    /// <summary>
    /// Performs logic to get points on a cross section from XXPoints (i.e. points defined by two
    /// member cross sections)
    /// </summary>
    public static class XXPointHelper
    {
        /// <summary>
        /// The union of the left and right groups below; it holds only values that resolve without
        /// recursing.
        /// </summary>
        static readonly XXPoint[] AllCorners = new[]
        {
            XXPoint.LeftLeft, XXPoint.LeftRight, XXPoint.AxisEndLeft, XXPoint.LeftEnd,
            XXPoint.RightLeft, XXPoint.RightRight, XXPoint.AxisEndRight, XXPoint.RightEnd
        };
        /// <summary>
        /// Values that use the member's left face, or its left-justified axis end.
        /// </summary>
        static readonly XXPoint[] LeftCorners = new[]
        {
            XXPoint.LeftLeft, XXPoint.LeftRight, XXPoint.AxisEndLeft, XXPoint.LeftEnd
        };
        /// <summary>
        /// Values that use the member's right face, or its right-justified axis end.
        /// </summary>
        static readonly XXPoint[] RightCorners = new[]
        {
            XXPoint.RightLeft, XXPoint.RightRight, XXPoint.AxisEndRight, XXPoint.RightEnd
        };

        /// <summary>
        /// The first justification in each corner name applies to the member and the second to the
        /// other member.
        /// </summary>
        public static Point3d GetPointAt(XXPoint loc, Member member, Connection c, double tolerance)
        {
            var other = c.GetOtherMember(member);
            //Helper func
            IEnumerable<Point3d> ByIndices(IEnumerable<XXPoint> xs)
            {
                // This runs lazily, so the recursive lookups happen only when OverlapExtreme
                // enumerates them. It yields nulls from lookups that find nothing, and
                // OverlapExtreme filters those out.
                foreach (var point in xs)
                    yield return GetPointAt(point, member, c, tolerance);
            }

            switch(loc)
            {
                    
                case XXPoint.LeftLeft:
                    return ConnectionPoint.Corner(c, member, other, XJustification.Left, XJustification.Left);
                
                case XXPoint.LeftRight:
                    return ConnectionPoint.Corner(c, member, other, XJustification.Left, XJustification.Right);

                case XXPoint.RightLeft:
                    return ConnectionPoint.Corner(c, member, other, XJustification.Right, XJustification.Left);

                case XXPoint.RightRight:
                    return ConnectionPoint.Corner(c, member, other, XJustification.Right, XJustification.Right);

                // The member's face meets the profile end plane of the other member, at the end
                // that faces the connection.
                case XXPoint.LeftEnd:
                    return ConnectionPoint.XEnd(c, member, other, XJustification.Left);

                case XXPoint.RightEnd:
                    return ConnectionPoint.XEnd(c, member, other, XJustification.Right);

                // The member's axis end nearest the connection, projected onto the given side or
                // centre plane.
                case XXPoint.AxisEndLeft:
                    return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Left);

                case XXPoint.AxisEndCenter:
                    return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Center);

                case XXPoint.AxisEndRight:
                    return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Right);

                // Start picks the candidate with the lowest parameter on the member axis and End
                // the highest; the Left and Right variants limit the candidates to that side's
                // corners.
                case XXPoint.OverlapStart:
                    return ConnectionPoint.OverlapExtreme(member, c, ByIndices(AllCorners), true, tolerance);

                case XXPoint.OverlapEnd:
                    return ConnectionPoint.OverlapExtreme(member, c, ByIndices(AllCorners), false, tolerance);

                case XXPoint.OverlapStartLeft:
                    return ConnectionPoint.OverlapExtreme(member, c, ByIndices(LeftCorners), true, tolerance);

                case XXPoint.OverlapEndLeft:
                    return ConnectionPoint.OverlapExtreme(member, c, ByIndices(LeftCorners), false, tolerance);

                case XXPoint.OverlapStartRight:
                    return ConnectionPoint.OverlapExtreme(member, c,ByIndices(RightCorners), true, tolerance);

                case XXPoint.OverlapEndRight:
                    return ConnectionPoint.OverlapExtreme(member, c, ByIndices(RightCorners), false , tolerance);

                default:
                    // Any XXPoint value without a case above ends up here.
                    throw new NotImplementedException($"Unhandled XXPoint: {loc}");

            }

        }
    }
}
