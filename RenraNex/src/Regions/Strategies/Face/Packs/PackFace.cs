/*
 * Pairs a face with its start side and the opposite parallel side. FromOffset first grows the
 * region extents by offsetting a halfedge by the pack's height. It then builds the PackFace from
 * that halfedge in the updated extents, or returns null when the update fails.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Evaluation;
using System;
using System.Linq;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    public class PackFace
    {
        public IFace<Point2d, Line2d> Face { get; set; }
        
        public IHalfEdge<Point2d, Line2d> StartSide { get; set; }
        
        public IHalfEdge<Point2d, Line2d> FarSide { get; set; }

        public PackFace(IHalfEdge<Point2d, Line2d> start)
        {
            StartSide = start;
            Face = start.IncidentFace;
            FarSide = GetFarSide(Face, StartSide);
        }

        public static PackFace FromOffset(IPack pack, Region region, Guid halfedgeId)
        {
            var halfedge = region.Extents.HalfEdges[halfedgeId];
            var offsetFace = new OffsetEdge(region.Extents, halfedgeId, pack.Height);
            var result = region.UpdateExtents(offsetFace);

            if (!result)
                return null;

            // The halfedge is looked up again by id, so it comes from the extents after the
            // update.
            return new PackFace(region.Extents.HalfEdges[halfedgeId]);
        }

        private static IHalfEdge<Point2d, Line2d> GetFarSide(IFace<Point2d, Line2d> face, IHalfEdge<Point2d, Line2d> start)
        {
            double tolerance = 0.1;
            var parallel = face.OuterRing.Where(he => he.ToVector().IsParallelTo(start.ToVector(), tolerance));
            // Keeps the edges that are parallel within 0.1 but not colinear with the start side;
            // First throws if the face has none.
            var clamp = parallel.Where(c => !c.ToLine2d().IsColinearWith(start.ToLine2d(), tolerance));
            return clamp.First();
        }
    }
}
