// Ready-made poly curves.
using STUDIO.Core.Geometry;

namespace STUDIO.Core.GeometryGraph
{
    public static class PolyCurves
    {
        /// <summary>
        /// A closed rectangle centred on the plane origin, width along X and length along Y, with
        /// corners rounded by the radius (clamped to half the shorter side); counter-clockwise.
        /// </summary>
        public static PolyCurve RoundedRectangle(Plane plane, double width, double length, double radius)
        {
            double hx = width / 2, hy = length / 2;
            double r = Math.Max(0, Math.Min(radius, Math.Min(hx, hy)));
            Point3d P(double x, double y) => plane.Orient(new Point3d(x, y, 0));
            Plane Corner(double x, double y) => new Plane(P(x, y), plane.X, plane.Y);
            var curves = new List<ICurve>();
            void Side(double x0, double y0, double x1, double y1)
            {
                if (Math.Abs(x1 - x0) + Math.Abs(y1 - y0) > Tolerance.ZeroLength) curves.Add(new Line(P(x0, y0), P(x1, y1)));
            }
            void Round(double cx, double cy, double a0)
            {
                if (r > Tolerance.ZeroLength) curves.Add(new Arc(Corner(cx, cy), r, a0, a0 + Math.PI / 2));
            }
            Side(-hx + r, -hy, hx - r, -hy);
            Round(hx - r, -hy + r, -Math.PI / 2);
            Side(hx, -hy + r, hx, hy - r);
            Round(hx - r, hy - r, 0);
            Side(hx - r, hy, -hx + r, hy);
            Round(-hx + r, hy - r, Math.PI / 2);
            Side(-hx, hy - r, -hx, -hy + r);
            Round(-hx + r, -hy + r, Math.PI);
            return new PolyCurve(curves);
        }
    }
}
