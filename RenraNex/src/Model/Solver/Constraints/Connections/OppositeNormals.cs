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
    /// The normals of the members' involved segments point opposite ways.
    /// </summary>
    [Serializable]
    public class OppositeNormals : ParallelNormals
    {
        protected override bool Relate(Vector3d first, Vector3d other) => Math.PI - first.AngleTo(other) <= Tolerance;
    }
}
