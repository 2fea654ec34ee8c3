/*
 * Finds where a member's axis meets a fixed curve, so the base generator can place one duplicated
 * operation at each point found. The curve is only intersected when the axis lies within the
 * active project's distance tolerance of it, and members with no axis are skipped.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Logger;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Strategies.Generators
{
    /// <summary>
    /// A class that can create intersection operations from benders by orthogonal intersection
    /// </summary>
    public class CurveOperationGenerator : IntersectOperationGenerator
    {
        public Curve Curve { get; set; }

        public CurveOperationGenerator(Curve curve, Operations.IOperation operationPrototype)
            : base(operationPrototype)
        {
            Curve = curve;
        }

        protected override bool TryGetIntersection(Member member, out List<Triple> intersections)
        {
            // Assigned before any early return, so the caller always receives a non-null list,
            // empty on failure.
            intersections = new List<Triple>();

            if (member == null)
                return false;

            if (member.Axis == null)
                return false;

            // find nearby bender center lines
            if (member.Axis.DistanceTo(Curve) <= Projects.RenraNexProject.ActiveProject.DistanceTolerance)
            {
                // Returns true even when IntersectWith yields no points; Execute then adds no
                // operations but still calls UpdateMemberOperations for the member.
                intersections.AddRange(member.Axis.IntersectWith(Curve));
                return true;
            }

            return false;
        }
    }
}
