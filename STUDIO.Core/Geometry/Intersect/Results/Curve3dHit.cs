// Results of curve intersections.
namespace STUDIO.Core.Geometry.Intersect.Results
{
    // A hit on a curve: a single point or an overlapping stretch. Parameters are the curve's own
    // (normalised, 0..1).
    public abstract class Curve3dHit
    {
        public class PointHit : Curve3dHit
        {
            public Point3d Point { get; set; }
            public double Parameter { get; set; }

            public PointHit(Point3d point, double parameter)
            {
                Point = point; Parameter = parameter;
            }
        }

        public class OverlapHit : Curve3dHit
        {
            public Point3d Start { get; set; }
            public Point3d End { get; set; }
            public double StartParameter { get; set; }
            public double EndParameter { get; set; }

            public OverlapHit(Point3d start, Point3d end, double startParameter, double endParameter)
            {
                Start = start; End = end; StartParameter = startParameter; EndParameter = endParameter;
            }
        }
    }

    // A hit between two curves: A on the first curve, B on the second.
    public class Curve3dCurve3dHit
    {
        public Curve3dHit A { get; set; }
        public Curve3dHit B { get; set; }

        public Curve3dCurve3dHit(Curve3dHit a, Curve3dHit b)
        {
            A = a; B = b;
        }
    }
}
