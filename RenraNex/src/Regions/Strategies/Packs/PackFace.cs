using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using RenraNex.Regions.Pipeline;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Strategies.Packs
{
    public class PackFace
    {
        public Face2d Face { get; set; }

        public HalfEdge2d SideA { get; set; }

        public HalfEdge2d SideB { get; set; }

        public PackFace(HalfEdge2d start)
        {
            this.SideA = start;
            this.Face = start.IncidentFace;
            // Side B is the parallel, non-colinear edge of the same face; First throws if the face
            // has none.
            this.SideB = PackFace.GetSideB(this.Face, this.SideA);
        }

        public static PackFace FromOffset(IPack pack, IRegionBuilder rb, Guid halfedgeId)
        {
            var start = rb.PSub.HalfEdges[halfedgeId];
            var offset = new OffsetEdge(rb.PSub, halfedgeId, pack.Height);
            // A failed offset returns null and no face is built.
            if (!rb.UpdateExtents(offset))
            {
                return null;
            }
            // The half-edge is looked up again after the update, not the earlier start, since it
            // reads the subdivision as changed by the offset.
            return new PackFace(rb.PSub.HalfEdges[halfedgeId]);
        }

        /// <summary>
        /// Creates a pack region using a ray to mimic the UI offset action
        /// </summary>
        /// <param name="pack"></param>
        /// <param name="rb"></param>
        /// <param name="ray"> The shooting ray from the line</param>
        /// <param name="justification">
        /// A value at 0 makes inner face of the members align with the shooting ray, 0.5 makes centerline of the members align, 1 makes outside faces align</param>
        /// <returns>A packface result</returns>
        public static PackFace FromRay(IPack pack, IRegionBuilder rb, Ray2d ray, double justification)
        {
            // Shifts the ray opposite its offset side by the uncovered share of the height; for
            // example, a height of 4 and a justification of 0.25 give an offset of -3.
            var offsetRay = ray.Offset( (1 - justification) * pack.Height * -1 );
            var addRay = new AddRays(rb.PSub, new List<Tuple<Ray2d, IRayLineStrategy>>()
            {
                new Tuple<Ray2d, IRayLineStrategy>(offsetRay, new SpanOrigin())
            });
            if (!rb.UpdateExtents(addRay))
            {
                return null;
            }
            // Of the new edges, picks the one running most against the ray direction, so the
            // offset runs from that edge.
            var newEdge = addRay.GetNewEdges()
                .OrderBy(e => ray.Direction.Dot(e.ToVector()))
                .FirstOrDefault();
            if (newEdge == null)
            {
                return null;
            }

            return PackFace.FromOffset(pack, rb, newEdge.Id);
        }

        private static HalfEdge2d GetSideB(Face2d face, HalfEdge2d start)
        {
            const double tolerance = 0.1;
            // A tolerance of 0.1 lets nearly parallel edges count as the opposite side.
            return face.OuterRing
                .Where(he => he.ToVector().IsParallelTo(start.ToVector(), tolerance))
                .Where(c => !c.ToLine2d().IsColinearWith(start.ToLine2d(), tolerance))
                .First();
        }

        /// <summary>
        /// Gets the lists of halfedges from sidea and sideb that close off the face of the member. 
        /// generally only used for building some sorta of header or cap
        /// </summary>
        /// <returns>A (possibly empty) list of halfedges</returns>
        public List<HalfEdge2d> GetEnds()
        {
            var sideA = this.SideA.GetContinuousColinearHalfedges();
            var sideB = this.SideB.GetContinuousColinearHalfedges();
            var faceEdges = new List<HalfEdge2d>(sideA.Count + sideB.Count);
            faceEdges.AddRange(sideA);
            faceEdges.AddRange(sideB);
            // Gives an empty list when the face has no outer ring.
            return this.Face.OuterRing?.Except(faceEdges).ToList() ?? new List<HalfEdge2d>();
        }
    }
}
