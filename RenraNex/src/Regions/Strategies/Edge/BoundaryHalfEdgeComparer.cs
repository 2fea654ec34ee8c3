/*
 * Orders half-edges by how long a straight run each one sits in, so that edges in shorter runs
 * sort first. The first key counts the half-edges reachable by walking both ways through parallel
 * neighbours, either within the same face or by crossing a vertex to an adjacent non-void face; a
 * half-edge on a void face scores 0. Ties are broken by the same count restricted to steps that
 * stay on the same incident face, and then by the dot product of the edge vector with (1, 1).
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Strategies.Edge
{
    public class BoundaryHalfEdgeComparer : IComparer<IHalfEdge<Point2d, Line2d>>
    {
        public int Compare(IHalfEdge<Point2d, Line2d> x, IHalfEdge<Point2d, Line2d> y)
        {
            int xScore = this.GetParallelScore(x);
            int yScore = this.GetParallelScore(y);

            // Counts are small, so subtracting them cannot overflow; the sign gives -1, 0 or 1 as
            // IComparer expects.
            int compareResult = Math.Sign(xScore - yScore);

            if (compareResult != 0)
                return compareResult;

            xScore = this.GetSameFaceScore(x);
            yScore = this.GetSameFaceScore(y);

            compareResult = Math.Sign(xScore - yScore);

            if (compareResult != 0)
                return compareResult;

            // Final tie-break along the diagonal: an edge vector (2, 0) scores 2 and (0, -1)
            // scores -1, so the second sorts first.
            double xHeuristic = x.ToVector().Dot(new Vector2d(1, 1));
            double yHeuristic = y.ToVector().Dot(new Vector2d(1, 1));

            return Math.Sign(xHeuristic - yHeuristic);
        }

        private int GetParallelScore(IHalfEdge<Point2d, Line2d> halfedge)
        {
            if (halfedge.IncidentFace.IsVoid)
                return 0;

            // Starts at 1 for the edge itself; an isolated edge on a real face scores 1, and two
            // parallel neighbours one on each side give 3.
            var score = 1;
            var current = halfedge;
            while (this.ParallelContinue(current, false, out var next))
            {
                score++;
                current = next;
            }

            current = halfedge;
            while (this.ParallelContinue(current, true, out var next))
            {
                score++;
                current = next;
            }

            return score;
        }

        private int GetSameFaceScore(IHalfEdge<Point2d, Line2d> halfedge)
        {
            // No void check here, but ParallelContinue refuses void faces at once, so a void-face
            // edge scores 1, not 0.
            var score = 1;
            var current = halfedge;
            while (this.ParallelContinue(current, false, out var next) && this.SameFaceContinue(current, next, false))
            {
                score++;
                current = next;
            }

            current = halfedge;
            while (this.ParallelContinue(current, true, out var next) && this.SameFaceContinue(current, next, true))
            {
                score++;
                current = next;
            }

            return score;
        }

        private bool SameFaceContinue(IHalfEdge<Point2d, Line2d> current, IHalfEdge<Point2d, Line2d> next, bool forward)
        {
            if (current == null)
                return false;

            if (next == null)
                return false;

            // Compares face references, so a step through a twin onto a neighbouring face stops
            // the same-face run.
            return current.IncidentFace == next.IncidentFace;

        }

        private bool ParallelContinue(IHalfEdge<Point2d, Line2d> current, bool forward, out IHalfEdge<Point2d, Line2d> next)
        {
            next = null;

            if (current == null)
                return false;

            if (forward)
            {
                if (current.IncidentFace.IsVoid)
                    return false;

                // First tries to continue within the same face, through Next, when that edge is
                // parallel.
                if (current.ToVector().IsParallelTo(current.Next.ToVector()))
                {
                    next = current.Next;
                    return true;
                }

                // Otherwise it checks across the vertex: if the twin and the edge before it are
                // parallel, the run continues on the twin of that edge, which lies on the adjacent
                // face.
                if (current.Twin.ToVector().IsParallelTo(current.Twin.Prev.ToVector()))
                {
                    next = current.Twin.Prev.Twin;

                    // The step across faces is refused when it lands on a void face, so runs never
                    // extend onto the outside.
                    if (next.IncidentFace.IsVoid)
                        return false;

                    return true;
                }

                return false;

            }
            else
            {
                if (current.IncidentFace.IsVoid)
                    return false;

                // The mirror of the forward case, using Prev within the face and Twin.Next across
                // the vertex.
                if (current.ToVector().IsParallelTo(current.Prev.ToVector()))
                {
                    next = current.Prev;
                    return true;
                }

                if (current.Twin.ToVector().IsParallelTo(current.Twin.Next.ToVector()))
                {
                    next = current.Twin.Next.Twin;

                    if (next.IncidentFace.IsVoid)
                        return false;

                    return true;
                }

                return false;
            }
        }
    }
}
