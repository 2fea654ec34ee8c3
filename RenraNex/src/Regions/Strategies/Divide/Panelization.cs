/*
 * Splits a region into panels by drawing joint lines across it. GetRays builds parallel rays over
 * the region's extents from Direction and MaxPanelSize, and passes AlignLeft, MinPanelSize and an
 * optional Origin to the ray generator. GetIntersectionLines clips each ray to every non-void face
 * of the builder's subdivision. Execute adds those segments as edges and hands that operation to
 * UpdateExtents.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Utility;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.Subdivision.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Divide
{
    [Serializable]
    [JsonDerivedType(typeof(Panelization), "RenraNex.Regions.Strategies.Divide.Panelization")]
    public class Panelization : RegionStrategy
    {
        public Vector2d Direction { get; set; }
        public double MaxPanelSize { get; set; }
        public double MinPanelSize { get; set; }
        public Point3d Origin { get; set; }
        public bool AlignLeft { get; set; } = true;

        [JsonConstructor]
        public Panelization()
        {
        }

        public Panelization(double maxPanelSize, Vector2d direction, Recipe childrenRecipe)
        {
            Name = nameof(Panelization);
            MaxPanelSize = maxPanelSize;
            Direction = direction;
        }

        public Panelization(double maxPanelSize, Vector2d direction, Recipe childrenRecipe, Point3d origin)
            : this(maxPanelSize, direction, childrenRecipe)
        {
            Origin = origin;
        }

        /// <summary>
        /// The joint lines cut the builder's subdivision, so each panel becomes a face that the
        /// recipe's later strategies work on.
        /// </summary>
        public override void Execute(IRegionBuilder rb)
        {
            rb.UpdateExtents(new AddEdges(rb.PSub, GetIntersectionLines(rb.PSub, GetRays(rb.Region))));
        }

        private List<Line2d> GetIntersectionLines(PSub psub, IEnumerable<Ray2d> rays)
        {
            List<Line2d> lines = new();
            foreach (var ray in rays)
            {
                var rayPsubIntersection = new RayPSubIntersection(ray, psub);
                // Void faces are skipped, so no joints are drawn through them. A ray crossing
                // several faces contributes segments from each one.
                foreach (var face in psub.Faces.Where(f => !f.IsVoid))
                {
                    lines.AddRange(rayPsubIntersection.GetIntersectionInFace(face.Id));
                }
            }
            return lines;
        }

        private List<Ray2d> GetRays(Region region)
        {
            ParallelRayGenerator rayGenerator = new(Direction, MaxPanelSize);
            rayGenerator.AlignLeft = AlignLeft;
            rayGenerator.FarSideMinimumClearance = MinPanelSize;
            // Without an Origin, the generator keeps its own default starting point for the ray
            // spacing.
            if (Origin is not null)
            {
                // Origin is a model-space point. Converting it into the region plane and keeping
                // only X and Y drops any offset normal to the plane.
                var coordinates = region.Plane.GetRelativeCoordinatesOf(Origin);
                rayGenerator.Origin = new Point2d(coordinates.X, coordinates.Y);
            }

            return rayGenerator.CreateRays(region.Extents);
        }

        /// <summary>
        /// Only lengths scale. Direction is left as is, so the orientation of the joints is
        /// unchanged when the model is resized.
        /// </summary>
        public override void Scale(double factor)
        {
            MaxPanelSize *= factor;
            MinPanelSize *= factor;
            Origin?.Transform(Transform.CreateScale(factor));
        }
    }
}
