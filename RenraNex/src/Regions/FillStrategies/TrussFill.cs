/*
 * Fills a region with truss members. It takes the region's bounding extents, places vertical cut
 * positions across them, and splits the extents into bays along those cuts. It then asks the bay
 * pattern for one diagonal per bay. Execute drives this pipeline, and each stage gets its own
 * duplicate of the extents so every stage starts from the same geometry. Cut positions come from
 * interior vertex X values, user points and equal spacing no wider than MaxBayWidth, each shifted
 * by half the member height. Diagonals, and optionally the vertical cut lines, become members of
 * the configured member type and are added to the region.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.PSubOperators;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Utility.Comparers;
using STUDIO.Core.Geometry.Utility;
using STUDIO.Core.Geometry.Domains;
using RenraNex.Projects;
using RenraNex.Regions.Partition;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Geometry.Units;
using RenraNex.Regions.FillStrategies.Truss.TrussBayPattern;
using STUDIO.Core.Geometry.Domains.NumberDomains;
using STUDIO.Core.Graphs;
using RenraNex.Regions.FillStrategies.Truss;
using RenraNex.Members;

namespace RenraNex.Regions.FillStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(TrussFill), "RenraNex.Regions.FillStrategies.TrussFill")]
    public class TrussFill : RegionStrategy
    {
        /// <summary>
        /// Interior vertex X values closer than this to an already kept value are discarded in
        /// GetBayRays.
        /// </summary>
        public double BoundaryVertexTolerance { get; set; } = 0.01;
        /// <summary>
        /// Spacing handed to the equal-spacing partition of each gap between consecutive cut
        /// positions.
        /// </summary>
        public double MaxBayWidth { get; set; } = 24;
        public Guid MemberTypeId { get; set; }
        /// <summary>
        /// Execute and Scale both dereference this, so it must be set before either runs.
        /// </summary>
        public TrussBayPattern BayPattern { get; set; }
        public bool IncludeVerticals { get; set; } = true;
        /// <summary>
        /// Only each point's X coordinate in the region plane is used, and only when it passes the
        /// inclusion test of the extents' X domain.
        /// </summary>
        public List<Triple> UserPoints { get; set; } = new List<Triple>();

        [JsonConstructor]
        public TrussFill() : base() { }

        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, Guid memberTypeId) : this()
        {
            // Only the parameterized constructors set Name; the JSON constructor leaves it to
            // deserialization.
            Name = "TrussFill";
            this.MaxBayWidth = maxBayWidth;
            this.BayPattern = bayPattern;
            this.MemberTypeId = memberTypeId;
        }

        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, Guid memberTypeId, IEnumerable<Triple> userPoints) : this(maxBayWidth, bayPattern, memberTypeId)
        {
            this.UserPoints = userPoints.ToList();
        }

        public TrussFill(double maxBayWidth, TrussBayPattern bayPattern, Guid memberTypeId, List<Triple> userPoints, double boundaryVertexTolerance, bool includeVerticals) : this(maxBayWidth, bayPattern, memberTypeId, userPoints)
        {
            BoundaryVertexTolerance = boundaryVertexTolerance;
            IncludeVerticals = includeVerticals;
        }

        public override void Execute(Region region)
        {
            AddMemberTypeToActiveProject(MemberTypeId);
            // Get bounding box dcel
            var boundingBoxPSub = region.Extents;
            // Get bay rays
            var bayRays = GetBayRays(region, boundingBoxPSub.Duplicate());
            // Get bay dcel
            var bayDCEL = CreateBayDCEL(boundingBoxPSub.Duplicate(), bayRays);
            // Get diagonals
            var diagonals = GetDiagonals(bayDCEL);
            // Create diagonals
            var diagonalMembers = CreateMembers(region, diagonals, "D", 5); //D for "Diagonal", no particular reason
            // Create memberType axes
            var allMembers = new List<Member>();
            // Diagonals are added first, so they precede verticals in region.Members.
            allMembers.AddRange(diagonalMembers);
            // Create verticals
            if (IncludeVerticals)
            {
                // Reuses the rays that split the bays, so each vertical lies along a bay edge.
                var verticals = GetAxes(boundingBoxPSub.Duplicate(), bayRays);
                var verticalMembers = CreateMembers(region, verticals, "V", 5); //V for "Vertical", no particular reason
                allMembers.AddRange(verticalMembers);
            }
            region.Members.AddRange(allMembers);
        }

        private List<Line2d> GetDiagonals(Dcel<Point2d, Line2d> dcel)
        {
            // Bays whose GetDiagonal returns null contribute nothing, so the list can be shorter
            // than the bay count.
            return BayPattern.CreateBays(dcel)
                .Select(b => b.GetDiagonal())
                .Where(d => d != null)
                .ToList();
        }

        private List<Line2d> GetAxes(Dcel<Point2d, Line2d> dcel, IEnumerable<Ray2d> rays)
        {
            var axes = new List<Line2d>();
            foreach (var ray in rays)
            {
                // Each ray is intersected with its own duplicate of the dcel.
                var intersection = new RayPlanarSubdivisionIntersection(ray, dcel.Duplicate());
                var line = intersection.GetIntersectionLine(new FirstPositive(false));

                axes.Add(line);
            }
            return axes;
        }

        private List<Ray2d> GetBayRays(Region region, Dcel<Point2d, Line2d> dcel)
        {
            // Needs at least two vertices; with fewer, First or Last on the emptied list throws.
            var boundingBoxXValues = new List<double>();
            // Get X Values from dcel
            var xValues = dcel.Vertices.Select(v => v.Location.X).ToList().OrderBy(x => x).ToList();
            // Remove extreme x values (region boundary edges)
            var subDomain = new List<double>();
            // The minimum and maximum X are kept unconditionally, and other vertices on those
            // vertical edges fall within tolerance and are dropped below; a rectangle from 0 to
            // 100 gives [0,0,100,100] and keeps [0,100].
            subDomain.Add(xValues.First());
            xValues.RemoveAt(0);
            subDomain.Add(xValues.Last());
            xValues.RemoveAt(xValues.Count - 1);

            // Remove any x values that are within BoundaryVertexTolerance of a subDomain value
            foreach (var x in xValues)
            {
                // Each candidate is compared against every value kept so far, including earlier
                // interior ones, so a run of close X values collapses to its smallest member.
                if (subDomain.Select(v => Math.Abs(v - x)).Min() > BoundaryVertexTolerance)
                {
                    subDomain.Add(x);
                }
            }

            boundingBoxXValues.AddRange(subDomain);

            // Create a domain from the dcel extremities
            var regionDomain = new Domain(boundingBoxXValues);

            // Get X values from the user points in the region that are within the domain
            boundingBoxXValues.AddRange(UserPoints.Select(p => Point2d.FromPoint3d(p, region.Plane).X).Where(x => regionDomain.TestNumberInclusion(x) > 0));

            // Order x values
            boundingBoxXValues = boundingBoxXValues.OrderBy(x => x).ToList();
            
            // getting point on partition, in between bounds
            var middlePartitionValues = new List<double>();
            // Get partition points between boundaries
            var partitionStrategy = new EqualSpacing_PartitionStrategy()
            {
                Spacing = MaxBayWidth,
                RemoveFirst = false,
                RemoveLast = false
            };
            // Both ends of each gap are included in the partition, so shared endpoints repeat
            // until the tolerant Distinct below removes them.
            for (int i = 0; i < boundingBoxXValues.Count() - 1; i++)
            {
                middlePartitionValues.AddRange(partitionStrategy.Partition(boundingBoxXValues[i], boundingBoxXValues[i + 1]));
            }
            // combining with X values above
            boundingBoxXValues.AddRange(middlePartitionValues);
            boundingBoxXValues = boundingBoxXValues.Distinct(new DoubleTolerantEqualityComparer()).OrderBy(x => x).ToList();
            // Remove first and last values of boundingBoxXValues, because they will be exactly on the boundary of the region
            boundingBoxXValues.RemoveAt(0);
            // The half-height shift that follows moves every cut toward smaller X; with a member
            // height of 3.5, a cut at 48 becomes a ray at 46.25, and a height of 0 leaves cuts in
            // place.
            boundingBoxXValues.RemoveAt(boundingBoxXValues.Count - 1);
            // Compensate for width of eventual element (ray is the center of the wall)
            boundingBoxXValues = boundingBoxXValues.Select(x => x - GetMemberTypeHeight(region) / 2).ToList(); // since assumes only one member type

            // Rays start at the lowest vertex Y and point along +Y so they cross the whole
            // extents.
            var rayYValue = dcel.Vertices.Select(v => v.Location.Y).Min();
            return boundingBoxXValues.Select(x => new Ray2d(new Point2d(x, rayYValue), new Vector2d(0, 1))).ToList();
        }

        /// <summary>
        /// Lookup order is the explicit MemberTypeId in the active project, then the region's first
        /// member type, then the project's first default type, then 0. Only the default-type height
        /// is converted to project length units; the first two are returned as stored.
        /// </summary>
        private double GetMemberTypeHeight(Region region)
        {
            // Use explicit MemberTypeId if provided
            if (MemberTypeId != Guid.Empty)
            {
                return RenraNexProject.ActiveProject.MemberTypes[MemberTypeId].Height;
            }
            
            // Fallback: try to determine from region's first member type
            if (region.MemberTypes.Count() > 0)
            {
                return region.MemberTypes[0].Height;
            }
            
            // Final fallback: use the first default member type
            var defaultMemberTypes = RenraNexProject.ActiveProject.MemberTypes.GetDefaultItems();
            var firstMemberType = defaultMemberTypes.FirstOrDefault();
            if (firstMemberType != null)
            {
                var height = firstMemberType.Height;
                if (firstMemberType.LengthUnits != RenraNexProject.ActiveProject.LengthUnits)
                {
                    // A default height of 2 with a conversion factor of 25.4 returns 50.8.
                    var factor = LengthUnitHelpers.GetConversionFactor(firstMemberType.LengthUnits, RenraNexProject.ActiveProject.LengthUnits);
                    height *= factor;
                }
                return height;
            }
            
            return 0; // No member type available
        }

        private Dcel<Point2d, Line2d> CreateBayDCEL(Dcel<Point2d, Line2d> dcel, List<Ray2d> rays)
        {
            var axes = new List<Line2d>();
            foreach (var ray in rays)
            {
                // Unlike GetAxes, every ray here uses the same dcel instance that AddEdges then
                // receives.
                var intersection = new RayPlanarSubdivisionIntersection(ray, dcel);
                axes.Add(intersection.GetIntersectionLine(new FirstPositive(false)));
            }

            // Inserting the cut lines into the extents produces the faces that
            // BayPattern.CreateBays treats as bays.
            return new AddEdges(dcel, axes).Execute();
        }

        private List<Member> CreateMembers(Region region, IEnumerable<Line2d> axes, String prefix, Int32 priority)
        {
            var members = new List<Member>();
            // axes is read through Count and ElementAt on each pass, so a lazy sequence would be
            // re-enumerated; callers pass lists.
            for (int i = 0; i < axes.Count(); i++)
            {
                var axis = axes.ElementAt(i).To3d(region.Plane);
                // Names are prefix plus index, such as D0, D1 or V0, so diagonal and vertical
                // numbering each start from zero.
                var member = new Member(axis, prefix + i.ToString());
                // Crossing the axis direction with the plane normal gives an in-plane vector
                // perpendicular to the axis, on a side that depends on which way the axis runs.
                member.Normal = axis.Direction.Cross(region.Plane.Z);
                member.MemberTypeId = MemberTypeId;
                member.Priority = priority;
                members.Add(member);
            }
            return members;
        }

        public override void Scale(double factor)
        {
            // Every length-valued setting is scaled; MemberTypeId and IncludeVerticals carry no
            // units.
            this.MaxBayWidth *= factor;
            this.BoundaryVertexTolerance *= factor;
            foreach (Triple p in this.UserPoints)
            {
                p.Transform(Transform.CreateScale(factor));
            }
            this.BayPattern.Scale(factor);
        }
    }
}
