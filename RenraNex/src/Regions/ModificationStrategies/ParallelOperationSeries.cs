/*
 * Adds a named operation to existing members wherever they cross a series of parallel cut lines
 * laid over a region. The rays come from ParallelRayGenerator, as in the parallel fill, and are
 * clipped to each non-void face of a copy of the region extents. The clipped lines are then lifted
 * to 3D on the region plane. Members are grouped by member type, and for each type that has an
 * operation prototype named OperationName, every crossing of a member's axis with a cut line gets
 * its own copy of that prototype. Members without a type, or whose type lacks the operation, are
 * left unchanged.
 */
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.ModificationStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(ParallelOperationSeries), "RenraNex.Regions.ModificationStrategies.ParallelOperationSeries")]
    public class ParallelOperationSeries : RegionStrategy
    {
        public bool AlignLeft { get; set; } = true;

        /// <summary>
        /// Compared case-insensitively with each prototype's Name; the first match per member type
        /// is used.
        /// </summary>
        public string OperationName { get; set; }
        public Vector2d Direction { get; set; }
        public double Spacing { get; set; }
        public Triple Origin { get; set; }
        public double FirstOffset { get; set; }
        public double MinLastClearance { get; set; }

        [JsonConstructor]
        private ParallelOperationSeries()
        {
        }

        public ParallelOperationSeries(string operationName, Vector2d direction, double spacing)
        {
            Name = "ParallelOperationSeries";
            OperationName = operationName;
            Direction = direction;
            Spacing = spacing;
        }

        public override void Execute(Region region)
        {
            var rays = GetRays(region);

            // Intersect rays with region
            var dcel = region.Extents.Duplicate();

            List<Line2d> operationCurves = GetOperationCurves(dcel, rays);

            var operationCurves3d = operationCurves.Select(l => l.To3d(region.Plane));

            // Grouping looks up the prototype once per member type instead of once per member.
            foreach (var members in region.GetAllMembers()
                .Where(m => m.MemberType is not null)
                .GroupBy(m => m.MemberType))
            {
                var operation = members.Key
                    .GetOperationPrototypes()
                    .FirstOrDefault(op => string.Equals(op.Name,
                        OperationName,
                        StringComparison.OrdinalIgnoreCase));
                if (operation == null)
                    continue;

                foreach (var member in members)
                {
                    // now we just need to grab the correct position of each dowel at the point of interference
                    var points = operationCurves3d.SelectMany(curve => curve.IntersectWith(member.Axis));
                    // these are global positions for the intersection of the curve!
                    // We need to grab the location relative to the member
                    var operationList = new List<IOperation>();
                    foreach (var point in points)
                    {
                        // Location is set on the object Duplicate returns, one per crossing, and
                        // not on the prototype itself.
                        var op = operation.Duplicate();
                        // The parameter scaled by the axis length gives a distance along the
                        // member; a parameter of 0.25 on an axis of length 2000 gives a Location
                        // of 500.
                        op.Location = member.Axis.ParameterAtPoint(point) * member.Axis.Length;
                        operationList.Add(op);
                    }

                    // The new operations are added before UpdateMemberOperations runs, so that
                    // update already sees them.
                    member.UserOperations.AddRange(operationList);
                    member.MemberType?.UpdateMemberOperations(member);
                }
            }
        }

        private List<Line2d> GetOperationCurves(PSub psub, IEnumerable<Ray2d> rays)
        {
            var allLines = new List<Line2d>();

            foreach (var ray in rays)
            {
                // intersect a ray with the region - get a bunch of lines that are in the region
                var rayIntersection = new RayPSubIntersection(ray, psub);

                // Get Axes lines that are inside the polygon
                foreach (var face in psub.Faces.Where(f => !f.IsVoid))
                {
                    allLines.AddRange(rayIntersection.GetIntersectionLinesInFace(face.Id));
                }
            }

            return allLines;
        }

        private List<Ray2d> GetRays(Region region)
        {
            var gen = new ParallelRayGenerator(Direction, Spacing)
            {
                AlignLeft = AlignLeft,
                FarSideMinimumClearance = MinLastClearance
            };
            // Only a positive value overrides the generator's default first offset.
            if (FirstOffset > 0)
                gen.FirstOffset = FirstOffset;

            if (Origin is not null)
            {
                // Origin is taken into plane coordinates, keeping only X and Y.
                var p = region.Plane.GetRelativeCoordinatesOf(Origin);
                gen.Origin = new Point2d(p.X, p.Y);
            }

            return gen.CreateRays(region);
        }

        /// <summary>
        /// Only lengths are scaled; Direction and OperationName stay as they are.
        /// </summary>
        public override void Scale(double factor)
        {
            Spacing *= factor;
            FirstOffset *= factor;
            MinLastClearance *= factor;
            Origin?.Transform(Transform.CreateScale(factor));
        }
    }
}
