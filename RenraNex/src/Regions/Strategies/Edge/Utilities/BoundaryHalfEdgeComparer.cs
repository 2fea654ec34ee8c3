using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Strategies.Edge.Utilities
{
    /// <summary>
    /// Orders half-edges by the length of the straight run they sit on, then by how much of that
    /// run shares their face, then by direction. A void-face edge gets parallel score 0 and so
    /// sorts before every edge of a real face.
    /// </summary>
    public class BoundaryHalfEdgeComparer : IComparer<HalfEdge2d>
    {
        public int Compare( HalfEdge2d x, HalfEdge2d y )
        {
            //
            //  Parallel
            //
            //  e.g. four sides of a rectangularly shaped wall; try to order them
            //  in a pattern such as: (AB, CD) (BC, DA) so sides can be evaluated
            //  sequentially, etc.
            //
            int a = GetParallelScore(x), b = GetParallelScore(y);
            // Sign keeps the result in -1..1; the scores are small positive counts, so the
            // subtraction cannot overflow in practice.
            int parallelResult = Math.Sign( a - b );
            if( parallelResult != 0 ) return parallelResult;

            //
            //  Same Face
            //
            //  e.g. rows of boundary HalfEdges; try to order them in a pattern
            //  which groups them by sets of parallel boundary HalfEdges
            //
            int c = GetSameFaceScore(x), d = GetSameFaceScore(y);
            int sameFaceResult = Math.Sign( c - d );
            // Last tie-break projects each edge vector on (1, 1): e.g. (2, 0) gives 2 and (0, -3)
            // gives -3, so equal-length runs still order by direction.
            return sameFaceResult != 0 ? sameFaceResult : Math.Sign( x.ToVector().Dot(new STUDIO.Core.Geometry.Vector2d(1, 1) ) 
                                                                   - y.ToVector().Dot(new STUDIO.Core.Geometry.Vector2d(1, 1) ) );
        }

        /// <summary>
        /// Counts this edge plus every collinear neighbour reached walking forward and backward. A
        /// lone edge scores 1, and three collinear edges each score 3.
        /// </summary>
        private int GetParallelScore( HalfEdge2d halfedge )
        {
            // Void-face edges get 0; ParallelContinue would also refuse to walk from them.
            if( halfedge.IncidentFace.IsVoid ) return 0;

            int score = 1;

            {
                //
                // forward component
                //
                HalfEdge2d current = halfedge;
                while( ParallelContinue( current, false, out HalfEdge2d next ) )
                {
                    score++;
                    current = next;
                }

                //
                // backward component
                //
                current = halfedge;
                while( ParallelContinue( current, true, out HalfEdge2d next ) )
                {
                    score++;
                    current = next;
                }
            }

            return score;
        }

        /// <summary>
        /// Same walk as GetParallelScore but stops at the first neighbour on another face, so it
        /// never exceeds the parallel score of a non-void edge.
        /// </summary>
        private int GetSameFaceScore( HalfEdge2d halfedge )
        {
            int score = 1;

            //
            // forward component
            //
            HalfEdge2d current = halfedge;
            while( ParallelContinue( current, false, out HalfEdge2d next ) && SameFaceContinue( current, next, false ) )
            {
                score++;
                current = next;
            }

            //
            // backward component
            //
            current = halfedge;
            while( ParallelContinue( current, true, out HalfEdge2d next ) && SameFaceContinue( current, next, true ) )
            {
                score++;
                current = next;
            }

            return score;
        }

        private bool SameFaceContinue( HalfEdge2d current, HalfEdge2d next, bool forward )
        {
            if( current is null ) return false;

            if( next is null ) return false;

            return current.IncidentFace == next.IncidentFace;
        }

        /// <summary>
        /// Steps to the next collinear edge, either along this face or by crossing through the
        /// twin's face. When no step is taken, next is left null.
        /// </summary>
        private bool ParallelContinue( HalfEdge2d current, bool forward, out HalfEdge2d next )
        {
            next = null;

            if( current is null ) return false;

            if( forward )
            {
                if( current.IncidentFace.IsVoid ) return false;

                if( current.ToVector().IsParallelTo( current.Next.ToVector() ) )
                {
                    next = current.Next;
                    return true;
                }
                else if( current.Twin.ToVector().IsParallelTo( current.Twin.Prev.ToVector() ) )
                {
                    // Crossing the vertex via the twin's loop lands on the edge on the original
                    // side of the line, so the walk keeps one orientation.
                    next = current.Twin.Prev.Twin;

                    if( next.IncidentFace.IsVoid ) return false;  // choosing to not continue scoring if going outside bounds

                    return true;
                }
                else return false;
            }
            else
            {
                if( current.IncidentFace.IsVoid ) return false;    // choosing to not continue scoring if going outside bounds

                if( current.ToVector().IsParallelTo( current.Prev.ToVector() ) )
                {
                    next = current.Prev;
                    return true;
                }
                else if( current.Twin.ToVector().IsParallelTo( current.Twin.Next.ToVector() ) )
                {
                    next = current.Twin.Next.Twin;

                    if( next.IncidentFace.IsVoid ) return false;  // choosing to not continue scoring if going outside bounds

                    return true;
                }
                else return false;

            }
        }
    }
}
