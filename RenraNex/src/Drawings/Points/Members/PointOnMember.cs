/*
 * Produces one drawing point on a member's axis at a fixed parameter. The point is shifted across
 * the section so it sits at the requested width and height justification instead of the member's
 * own. The offset comes from the section size and the axis frame at that parameter, and the result
 * is projected onto the view plane.
 */
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System.Collections.Generic;

namespace RenraNex.Drawings.Points.Members
{
    public class PointOnMember : PointGenerator<Member>
    {
        public double AxisParameter { get; set; }

        public XJustification XJustification { get; set; }

        public YJustification YJustification { get; set; }

        public PointOnMember(double axisParameter, XJustification xJustification, YJustification yJustification) : base()
        {
            AxisParameter = axisParameter;
            XJustification = xJustification;
            YJustification = yJustification;
        }

        public override List<Point2d> GetPoints(Member item, ViewSettings view)
        {
            IMemberType memberType = item.MemberType;

            // Without a member type there is no section size, so no point is produced.
            if (memberType is null)
            {
                return new List<Point2d>();
            }

            // member geometry
            double axisWidth = memberType.Width;
            double axisHeight = memberType.Height;

            Vector3d axisNormal = item.Axis.NormalAt(AxisParameter).Normalized();
            // The tangent crossed with the normal is perpendicular to both, so the width offset
            // runs sideways across the section.
            Vector3d axisRight = item.Axis.DirectionAtParameter(AxisParameter).Normalized().Cross(axisNormal).Normalized();

            // start at centerline
            Vector3d heightDifference = axisNormal * (axisHeight / 2.0) * ((int)YJustification - (int)item.YJustification);

            // Each shift is half the section dimension times the difference of the two
            // justification enum values. For example, width 4 and a difference of 2 moves the
            // point (4 / 2) * 2 = 4 units along axisRight. Equal justifications give zero offset.
            Vector3d widthDifference = axisRight * (axisWidth / 2.0) * ((int)XJustification - (int)item.XJustification);

            Point3d location = item.Axis.PointAtParameter(AxisParameter) + heightDifference + widthDifference;

            return new List<Point2d>(1) { location.To2d(view.Plane) };
        }
    }
}
