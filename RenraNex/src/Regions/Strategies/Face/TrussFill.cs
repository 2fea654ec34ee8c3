/*
 * Fills a planar face with a truss by cutting it into vertical bays and placing members along each
 * bay's diagonal and, optionally, along the vertical bay lines. Execute first derives the X
 * positions of the bay lines from the face's corners, any user points and an even spacing no wider
 * than MaxBayWidth. It then turns each position into an upward ray from the face's lowest corner
 * and clips the rays against a subdivision of the outer ring. BayPattern picks a diagonal per bay
 * from those clipped lines, and MemberSetup builds every member. Scale keeps the length settings
 * in step with a change of units.
 */
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Partition;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Geometry.Utility.Comparers;

namespace RenraNex.Regions.Strategies.Face
{
    /// <summary>
    /// The parameterless constructor is the one used for JSON and leaves Name unset; each other
    /// constructor chains to the three-argument one, which sets Name.
    /// </summary>
    [Serializable]
    [System.Text.Json.Serialization.JsonDerivedType(typeof(TrussFill), "RenraNex.Regions.Strategies.Face.TrussFill")]
    public class TrussFill : FaceStrategy
    {
        public MemberSetup MemberSetup { get; set; }
        public TrussBayPattern BayPattern { get; set; }
        /// <summary>
        /// Corners whose X lies within this distance of an already kept bay line add no line of
        /// their own.
        /// </summary>
        public double BoundaryVertexTolerance { get; set; } = 0.01;
        /// <summary>
        /// Used as the partitioner's spacing between neighbouring bay lines.
        /// </summary>
        public double MaxBayWidth { get; set; } = 24;
        public bool IncludeVerticals { get; set; } = true;
        /// <summary>
        /// Only the X coordinate in the region's plane is used, and only for points inside the span
        /// of the face's corners.
        /// </summary>
        public List<Point3d> UserPoints { get; set; } = new List<Point3d>();

        [System.Text.Json.Serialization.JsonConstructor]
        public TrussFill()
        {

        }
        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, MemberSetup memberSetup)
        {
            Name = "Truss Fill";
            MaxBayWidth = maxBayWidth;
            BayPattern = bayPattern;
            MemberSetup = memberSetup;
        }

        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, MemberSetup memberSetup, IEnumerable<Point3d> userPoints) : this(maxBayWidth, bayPattern, memberSetup)
        {
            UserPoints = userPoints.ToList();
        }

        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, MemberSetup memberSetup, List<Point3d> userPoints, double boundaryVertexTolerance, bool includeVerticals) : this(maxBayWidth, bayPattern, memberSetup, userPoints)
        {
            BoundaryVertexTolerance = boundaryVertexTolerance;
            IncludeVerticals = includeVerticals;
        }

        //RegionStrategy
        public override void BeforeExecute(IRegionBuilder rb)
        {
            AddMemberTypeToActiveProject(MemberSetup.MemberTypeId);
        }

        public override void Execute(Face2d face, IRegionBuilder rb)
        {
            // The same rays serve both the bay split and the verticals. The subdivision uses only
            // the simplified outer ring, so inner rings add bay line positions but no holes.
            var rays = GetBayRays(rb.Region, face);
            var dcel = PSub.FromPolygons(face.OuterRing.ToPolygon().Simplified(), Array.Empty<Polygon>());

            var bayDCEL = CreateBayDCEL(dcel, rays);

            var diagonals = GetDiagonals(bayDCEL);
            CreateMembers(rb, diagonals, face);

            if (IncludeVerticals)
            {
                var axes = GetAxes(dcel, rays);
                CreateMembers(rb, axes, face);
            }
        }

        private List<Line2d> GetDiagonals(PSub dcel)
        {
            // Bays for which the pattern yields no diagonal are dropped.
            var bays = BayPattern.CreateBays(dcel);

            return bays.Select(b => b.GetDiagonal()).Where(d => d != null).ToList();

        }

        private List<Line2d> GetAxes(PSub dcel, IEnumerable<Ray2d> rays)
        {
            List<Line2d> lines = new List<Line2d>();
            foreach (var ray in rays)
            {
                // Clips a duplicate subdivision, so each vertical ends where its ray leaves the
                // outer ring.
                var l = new RayPSubIntersection(ray, dcel.Duplicate()).GetIntersectionLine(new FirstPositive(false));
                lines.Add(l);
            }
            return lines;
        }

        private List<Ray2d> GetBayRays(Region region, Face2d face)
        {
            var domPoints = new List<double>();

            var points = new List<Point2d>();
            if (face.OuterComponent != null)
            {
                var outerRing = face.OuterRing;

                // A vertex counts as a corner only when its incoming edge turns away from its outgoing
                // edge by more than the 0.1 parallel tolerance. Vertices along a straight run add
                // no bay line.
                points.AddRange(outerRing.Where(he => !he.ToVector().IsParallelTo(he.Next.ToVector(), 0.1)).Select(he => he.Next.Origin.Location));
            }

            foreach (var ring in face.InnerRings)
            {
                points.AddRange(ring.Where(he => !he.ToVector().IsParallelTo(he.Next.ToVector(), 0.1)).Select(he => he.Next.Origin.Location));
            }

            // Needs at least two corner points: the smallest and largest X are taken first and
            // always kept as the span ends. Example with tolerance 0.01 and Xs 0, 0.005, 10, 20: 0
            // and 20 are kept, 0.005 is dropped (0.005 from 0), and 10 is kept.
            var orderByX = points.Select(v => v.X).OrderBy(x => x).ToList();

            var boundaryXs = new List<double>() { orderByX.First() };
            orderByX.RemoveAt(0);

            boundaryXs.Add(orderByX.Last());
            orderByX.RemoveAt(orderByX.Count - 1);

            foreach (var x in orderByX)
            {
                var minDist = boundaryXs.Select(v => Math.Abs(v - x)).Min();

                if (minDist > BoundaryVertexTolerance)
                {
                    boundaryXs.Add(x);
                }
            }

            domPoints.AddRange(boundaryXs);
            var regionDomain = new Domain(domPoints);

            // The domain is built before user points are added, so it spans only the corner Xs,
            // and only Xs it reports as included are kept.
            domPoints.AddRange(from p in UserPoints
                               let x = p.To2d(region.Plane).X
                               where regionDomain.TestNumberInclusion(x) > 0
                               select x);

            domPoints = domPoints.OrderBy(x => x).ToList();

            var spacedPoints = new List<double>();

            var partitioner = new EqualSpacing_PartitionStrategy
            {
                Spacing = MaxBayWidth,
                RemoveFirst = false,
                RemoveLast = false
            };

            // Each gap between neighbouring positions is subdivided separately, so corners and
            // user points stay as bay lines and no bay is wider than MaxBayWidth.
            for (int i = 0; i < domPoints.Count - 1; i++)
            {
                spacedPoints.AddRange(partitioner.Partition(domPoints[i], domPoints[i + 1]));
            }
            domPoints.AddRange(spacedPoints);

            domPoints = domPoints.Distinct(new DoubleTolerantEqualityComparer()).OrderBy(x => x).ToList();

            // The two span ends are dropped because the face boundary already closes the first and
            // last bay.
            domPoints.RemoveAt(0);
            domPoints.RemoveAt(domPoints.Count - 1);

            // Shifts every line left by half the member height. For a line at 24 with height 2,
            // the ray starts at X 23.
            domPoints = domPoints.Select(x => x - (GetMemberTypeHeight(region) / 2)).ToList();

            // The lowest corner Y is the start of every ray, so each upward ray begins at or below
            // the face.
            var rayYValue = points.Select(v => v.Y).Min();

            return domPoints.Select(x => new Ray2d(new Point2d(x, rayYValue), new Vector2d(0, 1))).ToList();
        }

        private double GetMemberTypeHeight(Region region)
        {
            // The height comes from the setup's member type, then the region's first member type,
            // then the project's first default type, and 0 if none exists. Only the last case is
            // converted to project length units.
            if (MemberSetup.MemberTypeId != Guid.Empty)
            {
                return RenraNexProject.ActiveProject.MemberTypes[MemberSetup.MemberTypeId].Height;
            }

            if (region.MemberTypes.Count() > 0)
            {
                return region.MemberTypes[0].Height;
            }
            var mT = RenraNexProject.ActiveProject.MemberTypes.GetDefaultItems().FirstOrDefault();

            if (mT == null)
            {
                return 0;
            }

            var memberTypeHeight = mT.Height;

            if (mT.LengthUnits != RenraNexProject.ActiveProject.LengthUnits)
            {
                var factor = LengthUnitHelpers.GetConversionFactor(mT.LengthUnits, RenraNexProject.ActiveProject.LengthUnits);
                memberTypeHeight *= factor;
            }

            return memberTypeHeight;
        }

        private PSub CreateBayDCEL(PSub dcel, List<Ray2d> rays)
        {
            List<Line2d> lines = new List<Line2d>();

            foreach (var ray in rays)
            {
                var intersection = new RayPSubIntersection(ray, dcel);

                lines.Add(intersection.GetIntersectionLine(new FirstPositive(false)));
            }

            // Adding the clipped lines as edges splits the face into one sub-face per bay.
            return new AddEdges(dcel, lines).Execute();

        }

        private void CreateMembers(IRegionBuilder rb, IEnumerable<Line2d> axes, Face2d face)
        {
            for (int i = 0; i < axes.Count(); i++)
            {
                // Each member gets its own new modifier instance with the same connection flags.
                var mod = new ApplyConnectionSetup(new ConnectionSetup(false, true, false, false));
                MemberSetup.BuildAndAdd(
                    axes.ElementAt(i),
                    rb,
                    new List<IMemberModifier>() { mod }
                    );
            }
        }


        public override void Scale(double factor)
        {
            // Both length settings and the bay pattern scale by the same factor.
            MaxBayWidth *= factor;
            BoundaryVertexTolerance *= factor;

            foreach (var p in UserPoints)
            {
                p.Transform(Transform.CreateScale(factor));
            }

            BayPattern.Scale(factor);
        }

    }
}
