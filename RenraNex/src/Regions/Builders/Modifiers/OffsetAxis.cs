/*
 * Axis-initialize modifier that shifts the initializer's line sideways by Offset. A ray
 * initializer has its ray offset in place. Edge and line initializers are replaced by a ray
 * initializer that starts at the offset midpoint, so the axis is found by casting that ray with
 * LineStrategy, or SpanOrigin when it is unset.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;


namespace RenraNex.Regions.Builders.Modifiers
{
    public class OffsetAxis : IAxisInitializeModifier
    {
        public double Offset { get; set; }

        public IRayLineStrategy? LineStrategy { get; set; }

        public OffsetAxis(double offset)
        {
            Offset = offset;
        }

        public void Apply(InitializeAxisContext c)
        {

            // A zero offset leaves every initializer untouched, as does any initializer type not
            // matched below.
            if (Offset == 0) return;

            if (c.Initializer is RayAxisInitializer rayInit)
            {
                rayInit.Ray = rayInit.Ray.Offset(Offset);
                return;
            }

            if (c.Initializer is EdgeAxisInitializer edgeInit)
            {
                c.Initializer = ConvertToRayInit(edgeInit.Edge.ToLine2d());
                return;
            }

            if (c.Initializer is LineAxisInitializer lineInit)
            {
                c.Initializer = ConvertToRayInit(lineInit.Line);
                return;
            }

        }

        /// <summary>
        /// Only the midpoint and direction of the line carry over; its length is dropped, and the
        /// cast ray determines the extent of the new axis.
        /// </summary>
        private RayAxisInitializer ConvertToRayInit(Line2d line)
        {
            Vector2d dir = line.Direction.Normalized();

            Vector2d perp = dir.GetNormal(); // perpendicular
            Point2d ptOnLine = line.PointAtParameter(0.5); // mid point
            Point2d offsetPt = ptOnLine + perp * Offset; // offset along the perpendicular

            Ray2d ray = new(offsetPt, dir); // new ray
            return new RayAxisInitializer(ray, LineStrategy ?? new SpanOrigin(), true, true);
        }

        /// <summary>
        /// The offset is scaled so the shift stays proportional. An unset LineStrategy is skipped
        /// here, and the default SpanOrigin is created unscaled.
        /// </summary>
        public void Scale(double factor)
        {
            Offset *= factor;
            LineStrategy?.Scale(factor);
        }
    }
}
