/*
 * Keeps one half-edge per undirected edge, preferring whichever half BoundaryHalfEdgeComparer
 * ranks higher.
 */
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Regions.Strategies.Edge.Utilities;

namespace RenraNex.Regions.Strategies.Edge.Utilities
{
    public static class EdgeStrategyHelpers
    {
        public static List<HalfEdge2d> GetOneHalfEdgePerEdge( IEnumerable<HalfEdge2d> halfedges )
        {
            List<HalfEdge2d> ret = new List<HalfEdge2d>();
            HashSet<Guid> seen = new HashSet<Guid>();
            // Descending order visits half-edges with longer parallel runs first, so they win over
            // their twins.
            foreach( HalfEdge2d he in halfedges.OrderByDescending( x => x, new BoundaryHalfEdgeComparer() ) )
            {
                if( !seen.Contains( he.Id ) )
                {
                    ret.Add( he );

                    seen.Add( he.Id );
                    // Recording the twin's Id skips the opposite half of this edge if it comes
                    // later.
                    seen.Add( he.Twin.Id );
                }
            }
            return ret;
        }
    }
}
