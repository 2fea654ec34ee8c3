/*
 * Builds the open eight-point outline of a lipped channel, centred on X with its back on Y = 0,
 * from either a member type or a machine; both public entry points share one private builder.
 */
using RenraNex.Systems.Strut.Machines;
using STUDIO.Core.Geometry;

namespace RenraNex.Systems.Strut.MemberTypes
{
    public static class StrutProfileGeometry
    {
        public static Polyline Create(StrutMemberType type)
        {
            return Create(type.Width, type.Height, type.LipWidth, type.LipReturn);
        }
        public static Polyline CreateMachineProfile(StrutMachine machine)
        {
            return Create(machine.Width, machine.Height, machine.LipWidth, machine.LipReturn);
        }
        private static Polyline Create(double width, double height, double lipWidth, double lipReturn)
        {
            var halfWidth = Vector3d.WorldX * width / 2;
            var halfWidthWithLip = halfWidth - Vector3d.WorldX * lipWidth;
            var negHalfWidth = -1 * halfWidth;
            var negHalfWidthWithLip = -1 * halfWidthWithLip;
            var fullHeight = Vector3d.WorldY * height;
            var testPoint = Vector3d.WorldY * (height - lipReturn);

            // The points run from a lip tip up, out, down the left wall, across the back, up the
            // right wall, in, and down to the other lip tip. For example, width 1.625, height
            // 1.625, lip 0.375 and return 0.25 put the left lip tip at (-0.4375, 1.375).
            var profilePoints = new System.Collections.Generic.List<Point3d>(8)
            {
                (Point3d)(testPoint + negHalfWidthWithLip),
                (Point3d)(fullHeight + negHalfWidthWithLip),
                (Point3d)(fullHeight + negHalfWidth),
                (Point3d)(negHalfWidth),
                (Point3d)(halfWidth),
                (Point3d)(fullHeight + halfWidth),
                (Point3d)(fullHeight + halfWidthWithLip),
                (Point3d)(testPoint + halfWidthWithLip)
            };
            return new Polyline(profilePoints);
        }

    }
}
