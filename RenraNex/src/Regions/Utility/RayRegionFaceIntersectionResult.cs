/*
 * Holds the outcome of intersecting a ray with one face of a region: the face's Id and the lines
 * produced in it.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Utility
{
    public class RayRegionFaceIntersectionResult
    {
        public Guid FaceId { get; set; }
        public List<Line2d> FaceLines { get; set; }   
        /// <summary>
        /// Pairs each line with a Guid. RayAxisInitializer reads only FaceLines.
        /// </summary>
        public List<(Line2d, Guid)> FaceEdgeLines { get; set; }
        public RayRegionFaceIntersectionResult(Guid faceId, List<Line2d> faceLines, List<(Line2d, Guid)> faceEdgeLines)
        {
            FaceId = faceId;
            FaceLines = faceLines;
            FaceEdgeLines = faceEdgeLines;
        }
    }
}
