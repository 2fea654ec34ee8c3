/*
 * Collects a fixed set of 2d lines when constructed, then casts rays against that set. The set can
 * hold member axes lying in the region's plane, edges of the builder's subdivision, or both, and
 * can be limited to bounded faces that pass a filter. The list is filled only in the constructor
 * and reused by every Intersect call, so later region changes are not seen.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Pipeline;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Utility
{
    public class RayRegionIntersector
    {
        //fields
        List<Line2d> _linesToIntersect; //records all lines to validate.

        #region Constructors
        public RayRegionIntersector(IRegionBuilder rb, bool includePsub, bool includeMembers, ICondition<Face2d> faceFilter = null)
        {
            //init
            _linesToIntersect = new List<Line2d>();
            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            //include members if needed.
            if (includeMembers)
            {
                // Only members whose axis midpoint lies within tolerance of the region plane, and
                // whose analytical curve is a Line, contribute an axis.
                IEnumerable<Line2d> memberAxes = GetMemberAxes(rb, faceFilter, tolerance);
                _linesToIntersect.AddRange(memberAxes);
            }

            if (includePsub)
            {
                _linesToIntersect.AddRange(GetPSubEdges(rb.PSub, faceFilter));
            }
        }
        #endregion

        public List<Line2d> Intersect(Ray2d ray, IRayLineStrategy strategy)
        {
            // The single ray is wrapped in a one-element array because the helper takes a
            // collection of ray and strategy pairs.
            AddRaysToLineCollection.Execute(_linesToIntersect, new[] { new Tuple<Ray2d, IRayLineStrategy>(ray, strategy) }, true, out List<Line2d> result);

            // The helper's output may be null, so callers always get a list.
            return result ?? new List<Line2d>();
        }

        static List<Line2d> GetMemberAxes(IRegionBuilder rb, ICondition<Face2d> faceFilter, double tolerance)
        {
            // This query is deferred, so it runs again for each filtered face in the nested loop
            // below.
            IEnumerable<Line2d> all2dMemberAxes = from m in rb.Region.Members
                                                  where Math.Abs(rb.Region.Plane.GetRelativeCoordinatesOf(m.Axis.PointAtParameter(0.5)).Z) < tolerance
                                                  let icurve = m.Axis.Analytical
                                                  where icurve is Line
                                                  let line = icurve as Line
                                                  select line.To2d(rb.Region.Plane);

            //no filter
            if (NoFilter(faceFilter))
                return all2dMemberAxes.ToList();

            //filter application
            var filteredFaces = from f in rb.PSub.Faces
                                where !f.IsUnbounded
                                where faceFilter.Check(f)
                                select f;

            List<Line2d> lines = new List<Line2d>();
            foreach (var face in filteredFaces)
            {
                foreach (var line in all2dMemberAxes)
                {
                    // Each axis is clipped to each face, and both segment outputs are kept, so an
                    // axis crossing several faces adds several pieces.
                    Face2dLine2d.Intersect(line, face, tolerance, out var points, out var one, out var zero);
                    lines.AddRange(points.Concat(one));
                }
            }

            return lines;
        }
        static IEnumerable<Line2d> GetPSubEdges(PSub psub, ICondition<Face2d> faceFilter)
        {
            if (NoFilter(faceFilter))
                return psub.GetEdges();

            // Distinct drops repeats, since an edge bordering two filtered faces would otherwise
            // be listed twice.
            return (from f in psub.Faces
                    where !f.IsUnbounded
                    where faceFilter.Check(f)
                    from line in f.OuterRing.Select(e => e.OriginalEdge).Concat(f.InnerRings.SelectMany(r => r.Select(e => e.OriginalEdge)))
                    select line).Distinct();
        }
        static bool NoFilter(ICondition<Face2d> faceFilter)
        {
            // A null filter or a TrueCondition of any type argument takes the unfiltered path.
            return faceFilter is null ||
                (faceFilter.GetType().IsGenericType &&
                faceFilter.GetType().GetGenericTypeDefinition() == typeof(STUDIO.Core.Conditions.Primitives.TrueCondition<>));
        }
    }
}
