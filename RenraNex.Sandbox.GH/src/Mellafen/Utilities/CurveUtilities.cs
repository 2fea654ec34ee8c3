/*
 * Finds the parameter ranges of a target curve that lie inside a closed planar boundary. All
 * intersection parameters, including overlap ends, are added to the target's own endpoints. The
 * sorted list is cut into consecutive intervals, and an interval is kept when its midpoint is
 * inside the boundary or on it.
 */
using Rhino.Geometry;
using Domain = STUDIO.Core.Geometry.Domain;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.Mellafen.Utilities
{
    using Rhino = global::Rhino;
    public static class CurveUtilities
    {
        #region Public Methods

        public static IEnumerable<Domain> GetInsideDomains(Curve target, Curve boundary, double tolerance)
        {
            // The method is an iterator, so this exception is raised only when the result is first
            // enumerated, not at the call.
            if (!boundary.TryGetPlane(out var plane) || !boundary.IsClosed) { throw new System.Exception("Boundary curve must be closed and planar."); }

            var intersections = Rhino.Geometry.Intersect.Intersection.CurveCurve(target, boundary, tolerance, tolerance);

            // Including both domain ends makes sure the stretches before the first hit and after
            // the last hit are tested too.
            List<double> parameters = [target.Domain.T0, target.Domain.T1];

            foreach (var ev in intersections.Where(e => e.IsPoint))
            {
                parameters.Add(ev.ParameterA);
            }
            foreach (var ev in intersections.Where(e => e.IsOverlap))
            {
                parameters.Add(ev.OverlapA.T0);
                parameters.Add(ev.OverlapA.T1);
            }

            // Distinct removes only exactly equal values. For example, with domain 0 to 10 and
            // crossings at 2 and 5, the midpoints 1, 3.5 and 7.5 are tested, and only 2 to 5 is
            // yielded.
            parameters = parameters.Distinct().OrderBy(t => t).ToList();

            // For each consecutive parameter pair, test midpoint containment
            for (int i = 0; i < parameters.Count - 1; i++)
            {
                double t0 = parameters[i];
                double t1 = parameters[i + 1];
                Point3d mid = target.PointAt((t0 + t1) * 0.5);

                var containment = boundary.Contains(mid, plane, tolerance);
                if (containment == PointContainment.Inside
                    || containment == PointContainment.Coincident)
                {
                    yield return new Domain(t0, t1);
                }
            }
        }

        #endregion
    }
}
