/*
 * Derives section geometry along a member. Each profile plane has its origin at an axis point
 * shifted by the justification offsets, its x axis along direction × normal and its y axis along
 * the axis normal. The member type's profile is placed onto these planes, and the results are used
 * for segment bounding boxes and for axis lines moved to a given justification.
 */
using STUDIO.Core.Geometry;
using Intersect = STUDIO.Core.Geometry.Intersect;
using System;

namespace RenraNex.Members
{
    public class MemberGeometryProvider
    {
        /// <summary>
        /// Works with a parameter on the whole axis. The segment overload below instead uses the
        /// segment's own constant normal and a local parameter.
        /// </summary>
        public Plane GetProfilePlaneAtParameter(Member member, double memberParameter)
        {
            if (member.MemberType == null)
            {
                throw new InvalidOperationException("MemberType was null");
            }

            Vector3d normalAtParameter = member.Axis.NormalAt(memberParameter);
            Vector3d yDirection = member.Axis.DirectionAtParameter(memberParameter).Cross(normalAtParameter);
            Point3d centerPoint = member.Axis.PointAtParameter(memberParameter);

            // With Height 200, a Y value of 0 gives no shift, and a Y value of 1 moves the origin
            // 100 against the normal.
            double heightOffset = (0 - (int)member.YJustification) * member.MemberType.Height / 2;
            double widthOffset = (1 - (int)member.XJustification) * member.MemberType.Width / 2;

            Point3d centerAxisPoint = centerPoint + (normalAtParameter * heightOffset) + (yDirection * widthOffset);

            return new Plane(centerAxisPoint, yDirection, normalAtParameter);
        }

        public Plane GetProfilePlaneAtParameter(Member member, MemberSegment segment, double segmentParameter)
        {
            if (member.MemberType == null)
            {
                throw new InvalidOperationException("MemberType was null");
            }

            Vector3d normalAtParameter = segment.Normal;
            Vector3d yDirection = segment.Direction.Normalized().Cross(normalAtParameter);
            Point3d centerPoint = segment.Axis.PointAtParameter(segmentParameter);

            double heightOffset = (0 - (int)member.YJustification) * member.MemberType.Height / 2;
            double widthOffset = (1 - (int)member.XJustification) * member.MemberType.Width / 2;

            Point3d centerAxisPoint = centerPoint + (normalAtParameter * heightOffset) + (yDirection * widthOffset);

            return new Plane(centerAxisPoint, yDirection, normalAtParameter);
        }

        public ICurve GetProfileAtParameter(Member member, MemberSegment segment, double t)
        {
            if (member.MemberType == null)
            {
                throw new InvalidOperationException("MemberType was null");
            }

            // The profile is duplicated first, so the member type's shared profile is never
            // transformed in place.
            Transform transformation = Transform.CreateWorldToPlaneTransform(GetProfilePlaneAtParameter(member, segment, t));
            ICurve output = member.MemberType.Profile.Duplicate();
            output.Transform(transformation);
            return output;
        }

        /// <summary>
        /// t only picks the segment. The box then bounds the profiles at that segment's two ends
        /// (local 0 and 1), measured in the start plane.
        /// </summary>
        public Box GetAxisAlignedBox(Member member, double t)
        {
            MemberSegment memberSegment = member.Axis.GetSegmentAt(t);
            Plane plane = GetProfilePlaneAtParameter(member, memberSegment, 0.0);
            ICurve curve = GetProfileAtParameter(member, memberSegment, 0.0);
            ICurve target = GetProfileAtParameter(member, memberSegment, 1.0);

            return Box.CreateBoundingBox(new IBoundable3d[]
            {
                curve,
                target
            }, plane);
        }

        public Line GetJustifiedAxis(Member member, MemberSegment segment, XJustification x, YJustification y)
        {
            Plane originPlane = GetProfilePlaneAtParameter(member, segment, 0.0);
            Plane targetPlane = GetProfilePlaneAtParameter(member, segment, 1.0);
            // 0.5 is remapped into the segment's domain because GetPlane expects a member-level
            // parameter. A domain of [2, 6] gives 4.
            double midParameter = segment.Domain.RemapParameterToValue(0.5);
            Plane xPlane = member.GetPlane(x, midParameter);
            Plane yPlane = member.GetPlane(y, midParameter);
            // Each end point is where an end profile plane meets the requested X and Y
            // justification planes taken at the segment midpoint.
            Intersect.PlanePlanePlane.Intersect(originPlane, xPlane, yPlane, out Point3d origin);
            Intersect.PlanePlanePlane.Intersect(targetPlane, xPlane, yPlane, out Point3d end);
            return new Line(origin, end);
        }
    }
}
