/*
 * Cuts a region into panels. Parallel rays are spaced MaxPanelSize apart along Direction,
 * optionally anchored at Origin. Their clipped segments are added as edges to a copy of the
 * region's subdivision, and that copy replaces region.Extents. Each non-void face of the result
 * becomes an independent child region. Each child's ChildrenRecipe runs immediately, before it is
 * attached to the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions.BaseConditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Mathematics;
using RenraNex.Regions.Utility;
using RenraNex.Members;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using RenraNex.Projects;

namespace RenraNex.Regions.DivideStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(Panelization), "RenraNex.Regions.DivideStrategies.Panelization")]
    public class Panelization : RegionStrategy
    {
        public Recipe ChildrenRecipe { get; set; }
        public Vector2d Direction { get; set; }
        public double MaxPanelSize { get; set; }
        /// <summary>
        /// Passed to the ray generator as the minimum clearance on the far side.
        /// </summary>
        public double MinPanelSize { get; set; }
        /// <summary>
        /// A world-space point. When null, the generator keeps its own default origin.
        /// </summary>
        public Triple Origin { get; set; }
        public bool AlignLeft { get; set; } = true;

        /// <summary>
        /// Serialization constructor; it leaves Name and every other setting at its default.
        /// </summary>
        [JsonConstructor]
        public Panelization() { }

        public Panelization(double maxPanelSize, Vector2d direction, Recipe childrenRecipe)
        {
            Name = "Panelization";
            MaxPanelSize = maxPanelSize;
            Direction = direction;
            ChildrenRecipe = childrenRecipe;
        }

        public Panelization(double maxPanelSize, Vector2d direction, Recipe childrenRecipe, Triple origin) :
            this(maxPanelSize, direction, childrenRecipe)
        {
            Origin = origin;
        }


        public override void Execute(Region region)
        {
            var rays = GetRays(region);
            // The rays are clipped against a copy, so the original extents stay unchanged until
            // they are replaced.
            var subdivision = region.Extents.Duplicate();
            var intersectLines = GetIntersectionLines(subdivision, rays);

            var newDiv = new AddEdges(subdivision, intersectLines).Execute();

            region.Extents = new PSub(newDiv);
            // Void faces (holes) produce no child region.
            var regions = newDiv.Faces.Where(f => !f.IsVoid).Select(f=>f.ToPSub()).Select(e => new Region(ChildrenRecipe, e,region.Plane)).ToList();
            foreach (var reg in regions)
            {
                reg.IsIndependent = true;
                reg.ParentRegion = region;
                // Runs during the parent's Execute, so nested strategies finish before the
                // parent's ChildrenRegions list is filled.
                reg.ExecuteRecipe();
            }
            region.ChildrenRegions.AddRange(regions);
        }

        /// <summary>
        /// Each ray is clipped separately in every non-void face, so one ray crossing several faces
        /// contributes one or more segments per face.
        /// </summary>
        private List<Line2d> GetIntersectionLines(PSub psub, IEnumerable<Ray2d> rays)
        {
            var intersectLines = new List<Line2d>();
            foreach (var ray in rays)
            {
                var intersection = new RayPSubIntersection(ray, psub);
                foreach (var face in psub.Faces.Where(f => !f.IsVoid))
                {
                    intersectLines.AddRange(intersection.GetIntersectionLinesInFace(face.Id));
                }
            }
            return intersectLines;
        }

        private List<Ray2d> GetRays(Region region)
        {
            var generator = new ParallelRayGenerator(Direction, MaxPanelSize){AlignLeft = AlignLeft, FarSideMinimumClearance = MinPanelSize};
            if (Origin != null)
            {
                // Projects the world point into the region's plane and keeps only X and Y.
                var originRelativeToRegion = region.Plane.GetRelativeCoordinatesOf(Origin);
                generator.Origin = new Point2d(originRelativeToRegion.X, originRelativeToRegion.Y);
            }
            return generator.CreateRays(region);
        }

        /// <summary>
        /// Lengths, Origin and the child recipe are scaled, while Direction is left as it is.
        /// </summary>
        public override void Scale(double factor)
        {
            MaxPanelSize *= factor;
            MinPanelSize *= factor;
            Origin?.Transform(Transform.CreateScale(factor));
            ChildrenRecipe?.Scale(factor);
        }
    }
}
