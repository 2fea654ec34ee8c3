using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Model.Solver.Constraints.Connections
{
    /// <summary>
    /// The members lie in the plane of the connection: the normal of each member's involved segment
    /// is parallel or antiparallel to the connection's planar normal.
    /// </summary>
    [Serializable]
    public class IntersectInConnectionPlane : ConnectionNormalRelation
    {
        public IntersectInConnectionPlane(double tolerance = 0.01) : base(NormalRelation.ParallelOrAntiparallel, tolerance) { }
    }
}
