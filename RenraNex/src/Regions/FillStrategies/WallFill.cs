/*
 * Places vertical studs across a wall region. It finds the extents' X range and walks a grid of
 * the given Spacing, anchored at Origin or at the left edge. Grid positions near either end are
 * snapped to fixed positions clear of the end members. The resulting upward rays are offset by
 * half the member height, to the side chosen by MemberNormalIsXPositive, and cut against the
 * non-void faces of the extents. Each resulting segment becomes a member whose normal is ±X in the
 * region plane.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Geometry.Utility.Comparers;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Partition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Regions.FillStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(WallFill), "RenraNex.Regions.FillStrategies.WallFill")]
    public class WallFill: RegionStrategy
    {
        public Double Spacing { get; set; } = 24.0;
        public Guid MemberTypeId { get; set; }
        /// <summary>
        /// Optional grid anchor; only its X in the region plane is used.
        /// </summary>
        public Triple Origin { get; set; }
        /// <summary>
        /// Extra margin added past an end member's half width; grid positions closer to an end than
        /// this are dropped rather than snapped.
        /// </summary>
        public Double MinimumClearance { get; set; } = 0.01;
        /// <summary>
        /// Also flips the ray offset in Execute, so the offset side and the member normal change
        /// together.
        /// </summary>
        public bool MemberNormalIsXPositive { get; set; }

        [JsonConstructor]
        public WallFill() : base() { }

        public WallFill(Double spacing, Guid memberTypeId, Triple origin) : this()
        {
            // Only this constructor checks spacing; the JSON constructor and the setter accept any
            // value, and GetVerticalRays needs a positive Spacing for its loop to advance.
            if (spacing <= 0)
                throw new ArgumentException("Spacing must be greater than zero.");

            Name = "WallFill";
            Spacing = spacing;
            MemberTypeId = memberTypeId;
            Origin = origin;
        }

        public override void Execute(Region region)
        {
            AddMemberTypeToActiveProject(MemberTypeId);
            // Get bounding box dcel
            var boundingBoxPSub = region.Extents;
            // Get bay rays
            List<Ray2d> verticalRays = GetVerticalRays(boundingBoxPSub.Duplicate(), region);
            // A member height of 1.5 gives an offset of 0.75, or -0.75 when
            // MemberNormalIsXPositive is true.
            Double offsetAmount = GetMemberTypeHeight(region) / 2.0;
            if (MemberNormalIsXPositive)
            {
                // offset them in opposite direction
                offsetAmount *= -1;
            }
            //offset rays
            var verticalRaysOffset = verticalRays.Select(r => r.Offset(offsetAmount));
            //Get fill in stud locations
            var studAxes = GetAxes(boundingBoxPSub.Duplicate(), verticalRaysOffset);
            //Make them members
            var studAxisMembers = CreateMembers(region, studAxes, "V", 5);

            region.Members.AddRange(studAxisMembers);
        }

        private Double GetMemberTypeHeight(Region region)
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
                    var factor = LengthUnitHelpers.GetConversionFactor(firstMemberType.LengthUnits, RenraNexProject.ActiveProject.LengthUnits);
                    height *= factor;
                }
                return height;
            }
            
            return 0; // No member type available
        }
        private List<Line2d> GetAxes(Dcel<Point2d, Line2d> dcel, IEnumerable<Ray2d> rays)
        {
            var axes = new List<Line2d>();
            var dcelPSub = new PSub(dcel);
            foreach (var ray in rays)
            {
                var intersection = new RayPSubIntersection(ray, dcelPSub);
                // Segments from every non-void face are collected, so one ray can produce zero,
                // one or several axes.
                foreach (var face in dcel.Faces.Where(f => !f.IsVoid))
                {
                    axes.AddRange(
                    intersection.GetIntersectionLinesInFace(face.Id)
                        );

                }
            }

            return axes;
        }

        private List<Ray2d> GetVerticalRays(Dcel<Point2d, Line2d> dcel, Region region)
        {
            var memberTypeHeight = GetMemberTypeHeight(region);
            // A member height of 1.5 gives a join tolerance of 12 for merging vertex X values.
            var joinTolerance = memberTypeHeight * 8.0; //cheating to avoid additional stud for mitres (which are only 45-degree mitres)
            DoubleTolerantEqualityComparer tolerantEqualityComparer = new DoubleTolerantEqualityComparer();
            tolerantEqualityComparer.Tolerance = joinTolerance;
            // Get boundary X values from dcel
            var boundingBoxXValues = dcel.Vertices.Select(v => v.Location.X).Distinct(tolerantEqualityComparer).ToList().OrderBy(x => x).ToList();
            // Without an Origin, the grid is anchored at the smallest merged X.
            var currentStudX =  boundingBoxXValues.First();
            if(Origin != null)
            {
                //If Origin is set, use it for currentStudX.
                currentStudX = region.Plane.GetRelativeCoordinatesOf(Origin).X;
            }
            //How far off our grid initially
            var initialOffset = currentStudX % Spacing;

            //These are the bound of the area a stud can exist, taking into account infill fine tolerance
            var firstBounds = boundingBoxXValues.First() + (memberTypeHeight * 0.5) + MinimumClearance;
            // With min X 0, max X 100, height 1.5 and clearance 0.01, the bounds are 0.76, 2.25,
            // 97.75 and 99.24.
            var upperBounds = boundingBoxXValues.First() + (memberTypeHeight * 1.5);
            var lastBounds = boundingBoxXValues.Last() - (memberTypeHeight * 1.5);
            var previousBounds = boundingBoxXValues.Last() - (memberTypeHeight * 0.5) - MinimumClearance;

            //find out which bay we are in.
            var modifiedX = Spacing * Math.Floor(upperBounds / Spacing) + initialOffset;
            // modifiedX is the Spacing multiple at or below upperBounds, shifted by initialOffset.
            // Because % keeps the sign of its left operand, an Origin X of 40 with Spacing 16
            // gives an offset of 8, and -40 gives -8.
            var rayXValues = new List<double>();

            // Using the bounds above with Spacing 16 and no Origin, i starts at 0, which is below
            // firstBounds and skipped. Then 16, 32, 48, 64, 80 and 96 are kept, and 112 ends the
            // loop.
            for (double i = modifiedX; i <= previousBounds; i += Spacing)
            {
                // Positions between firstBounds and upperBounds snap to upperBounds, and those
                // between lastBounds and previousBounds snap to lastBounds, so several positions
                // in one end zone yield repeated values.
                if (i >= firstBounds && i <= upperBounds)
                {
                    rayXValues.Add(upperBounds);
                }
                else if (i > upperBounds && i <= lastBounds)
                {
                    rayXValues.Add(i);
                }
                else if (i > lastBounds && i <= previousBounds)
                {
                    rayXValues.Add(lastBounds);
                }
            }

            // Get lowest y value from the dcel
            var rayYValue = dcel.Vertices.Select(v => v.Location.Y).Min();
            // Rays start at the lowest vertex Y and point along +Y so they cross the whole
            // extents.
            return rayXValues.Select(x => new Ray2d(new Point2d(x, rayYValue), new Vector2d(0, 1))).ToList();
        }

        private List<Member> CreateMembers(Region region, IEnumerable<Line2d> axes, String prefix, Int32 priority)
        {
            var members = new List<Member>();
            for (int i = 0; i < axes.Count(); i++)
            {
                var member = new Member(axes.ElementAt(i).To3d(region.Plane), prefix + i.ToString());
                // The normal is fixed to the region plane's X axis and does not depend on the axis
                // direction.
                if (MemberNormalIsXPositive)
                {
                    member.Normal = (new Vector2d(1.0, 0.0)).ToTriple(region.Plane);
                } else
                {
                    member.Normal = (new Vector2d(-1.0, 0.0)).ToTriple(region.Plane);
                }
                member.MemberTypeId = MemberTypeId;
                member.Priority = priority;
                members.Add(member);
            }
            return members;
        }

        public override void Scale(double factor)
        {
            // Spacing and clearance scale as lengths; Origin is scaled only when set.
            this.Spacing *= factor;
            this.MinimumClearance *= factor;
            this.Origin?.Transform(Transform.CreateScale(factor));
        }
    }
}
