/*
 * Orders boundary half-edges of a subdivision in three steps: first by how long a straight run of
 * collinear edges each belongs to, then by how much of that run stays on one face, then by
 * direction. Compare calls both scoring methods. Each walks backward and then forward from the
 * edge through ParallelContinue, and the same-face walk also stops where the incident face
 * changes. Lower scores sort first, so isolated edges come ahead of long straight runs.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.BoundaryStrategies
{
    public class BoundaryHalfEdgeComparer : IComparer<IHalfEdge<Point2d, Line2d>>
    {
        public int Compare(IHalfEdge<Point2d, Line2d> x, IHalfEdge<Point2d, Line2d> y)
        {
            // Example: an edge alone between two bends scores 1 and an edge in a run of three
            // collinear edges scores 3, so Sign(1 - 3) = -1 puts the lone edge first.
            int xScore = GetParallelScore(x);
            int yScore = GetParallelScore(y);
            int parallelResult = Math.Sign(xScore - yScore);
            if (parallelResult != 0) return parallelResult;

            xScore = GetSameFaceScore(x);
            yScore = GetSameFaceScore(y);
            int sameFaceResult = Math.Sign(xScore - yScore);
            if (sameFaceResult != 0) return sameFaceResult;

            // The final tie-breaker projects each edge vector onto (1, 1), which is the sum of its
            // components: (2, 0) gives 2 and (0, -1) gives -1, so the second edge sorts first.
            double xDot = x.ToVector().Dot(new Vector2d(1, 1));
            double yDot = y.ToVector().Dot(new Vector2d(1, 1));
            return Math.Sign(xDot - yDot);
        }

        int GetParallelScore(IHalfEdge<Point2d, Line2d> halfedge)
        {
            // An edge on the void face scores 0, below every interior edge, because an interior
            // edge starts at 1 for itself.
            if (halfedge.IncidentFace.IsVoid) return 0;

            int result = 1;

            IHalfEdge<Point2d, Line2d> current = halfedge;
            while (true)
            {
                if (!ParallelContinue(current, false, out var next)) break;
                result++;
                current = next;
            }

            current = halfedge;
            while (true)
            {
                if (!ParallelContinue(current, true, out var next)) break;
                result++;
                current = next;
            }

            return result;
        }

        /// <summary>
        /// There is no void check here, but ParallelContinue refuses to step from a void-face edge,
        /// so such an edge scores exactly 1.
        /// </summary>
        int GetSameFaceScore(IHalfEdge<Point2d, Line2d> halfedge)
        {
            int result = 1;

            IHalfEdge<Point2d, Line2d> current = halfedge;
            while (true)
            {
                if (!ParallelContinue(current, false, out var next)) break;
                if (!SameFaceContinue(current, next, false)) break;
                result++;
                current = next;
            }

            current = halfedge;
            while (true)
            {
                if (!ParallelContinue(current, true, out var next)) break;
                if (!SameFaceContinue(current, next, true)) break;
                result++;
                current = next;
            }
            return result;
        }

        bool SameFaceContinue(IHalfEdge<Point2d, Line2d> current, IHalfEdge<Point2d, Line2d> next, bool forward)
        {
            if (current is null) return false;
            if (next is null) return false;
            return current.IncidentFace == next.IncidentFace;
        }

        /// <summary>
        /// Finds the neighbouring edge that continues the same line past current's end (forward) or
        /// start (backward). It first tries the next or previous edge on the same face. Otherwise
        /// it crosses through the twin to reach the continuing edge on the adjacent face, and
        /// rejects that edge if its face is void.
        /// </summary>
        bool ParallelContinue(IHalfEdge<Point2d, Line2d> current, bool forward, out IHalfEdge<Point2d, Line2d> next)
        {
            next = null;

            if (current is null) return false;

            if (forward)
            {
                if (current.IncidentFace.IsVoid) return false;

                if (current.ToVector().IsParallelTo(current.Next.ToVector()))
                {
                    next = current.Next;
                    return true;
                }

                if (current.Twin.ToVector().IsParallelTo(current.Twin.Prev.ToVector()))
                {
                    // Twin.Prev ends where current ends, so its twin starts there and runs on in
                    // current's direction; the backward branch mirrors this with Twin.Next.
                    next = current.Twin.Prev.Twin;
                    if (next.IncidentFace.IsVoid) return false;
                    return true;
                }

                return false;
            }
            else
            {
                if (current.IncidentFace.IsVoid) return false;

                if (current.ToVector().IsParallelTo(current.Prev.ToVector()))
                {
                    next = current.Prev;
                    return true;
                }

                if (current.Twin.ToVector().IsParallelTo(current.Twin.Next.ToVector()))
                {
                    next = current.Twin.Next.Twin;
                    if (next.IncidentFace.IsVoid) return false;
                    return true;
                }

                return false;
            }
        }
    }
}
