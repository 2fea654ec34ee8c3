// Intersections of planes with planes and with curves.
using STUDIO.Core.Geometry.Intersect.Results;

namespace STUDIO.Core.Geometry.Intersect
{
    public static class PlanePlanePlane
    {
        // The common point of three planes; false (point null) when two normals are (near) parallel.
        public static bool Intersect(Plane a, Plane b, Plane c, out Point3d point) => Intersect(a, b, c, 1e-9, out point);

        // tolerance: the smallest |n1 . (n2 x n3)| accepted (unit normals).
        public static bool Intersect(Plane a, Plane b, Plane c, double tolerance, out Point3d point)
        {
            point = null;
            var n1 = a.Z; var n2 = b.Z; var n3 = c.Z;
            var n23 = n2.Cross(n3);
            double det = n1.Dot(n23);
            if (Math.Abs(det) <= Math.Max(tolerance, Tolerance.ZeroLength)) return false;
            double d1 = n1.Dot(a.Origin), d2 = n2.Dot(b.Origin), d3 = n3.Dot(c.Origin);
            var p = (n23 * d1 + n3.Cross(n1) * d2 + n1.Cross(n2) * d3) / det;
            point = new Point3d(p.X, p.Y, p.Z);
            return true;
        }
    }

    public static class PlanePlane
    {
        // The intersection line of two planes: a unit-length line starting at the point of the
        // line nearest to a's origin, along a.Z x b.Z. False (line null) for parallel planes.
        public static bool Intersect(Plane a, Plane b, out Line line)
        {
            line = null;
            var dir = a.Z.Cross(b.Z);
            if (dir.Magnitude < 1e-9) return false;
            dir = dir.Normalized();
            // The third plane through a's origin, perpendicular to the line, fixes the point.
            var c = new Plane(a.Origin, dir);
            if (!PlanePlanePlane.Intersect(a, b, c, out var p)) return false;
            line = new Line(p, p + dir);
            return true;
        }
    }

    public static class CurvePlane
    {
        // Hits of a curve with a plane. Points within tolerance of the plane count; a stretch of
        // the curve lying in the plane (within overlapTolerance) is an OverlapHit. Arcs and circles
        // are intersected through their fine polyline. True when there is any hit.
        public static bool Intersect(ICurve curve, Plane plane, double tolerance, double overlapTolerance, out List<Curve3dHit> hits)
        {
            hits = new List<Curve3dHit>();
            double total = curve.Length, run = 0;
            foreach (var s in curve.Segments)
            {
                double l = s.Length;
                double Param(double t) => total < Tolerance.ZeroLength ? 0 : (run + t * l) / total;
                double h0 = Height(plane, s.Start), h1 = Height(plane, s.End);
                if (Math.Abs(h0) <= overlapTolerance && Math.Abs(h1) <= overlapTolerance && l > overlapTolerance)
                {
                    if (hits.LastOrDefault() is Curve3dHit.OverlapHit o && o.End.DistanceTo(s.Start) <= tolerance)
                    {
                        o.End = s.End.Duplicate(); o.EndParameter = Param(1);
                    }
                    else
                    {
                        hits.RemoveAll(x => x is Curve3dHit.PointHit ph && ph.Point.DistanceTo(s.Start) <= tolerance);
                        hits.Add(new Curve3dHit.OverlapHit(s.Start.Duplicate(), s.End.Duplicate(), Param(0), Param(1)));
                    }
                }
                else if ((h0 <= tolerance && h1 >= -tolerance) || (h0 >= -tolerance && h1 <= tolerance))
                {
                    double t = Math.Abs(h1 - h0) < Tolerance.ZeroLength ? 0 : Math.Max(0, Math.Min(1, h0 / (h0 - h1)));
                    var p = s.PointAtParameter(t);
                    if (!hits.Any(x => x is Curve3dHit.PointHit ph && ph.Point.DistanceTo(p) <= tolerance
                                       || x is Curve3dHit.OverlapHit oh && (oh.End.DistanceTo(p) <= tolerance || oh.Start.DistanceTo(p) <= tolerance)))
                        hits.Add(new Curve3dHit.PointHit(p, Param(t)));
                }
                run += l;
            }
            return hits.Count > 0;
        }

        internal static double Height(Plane plane, Triple p) => new Vector3d(p.X - plane.Origin.X, p.Y - plane.Origin.Y, p.Z - plane.Origin.Z).Dot(plane.Z);
    }
}
