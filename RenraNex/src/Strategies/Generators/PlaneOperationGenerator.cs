/*
 * Collects the points where a member's axis crosses a fixed plane, for the base generator to turn
 * into one operation each. Unlike the curve generator, no distance tolerance check is applied.
 */
using RenraNex.Assemblies;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Utility.Logger;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Strategies.Generators
{
    /// <summary>
    /// A class that can create intersection operations from benders by orthogonal intersection
    /// </summary>
    public class PlaneOperationGenerator : IntersectOperationGenerator
    {
        public Plane Plane { get; set; }

        public PlaneOperationGenerator(Plane plane, Operations.IOperation operationPrototype)
            : base(operationPrototype)
        {
            Plane = plane;
        }

        protected override bool TryGetIntersection(Member member, out List<Triple> intersections)
        {
            // Set first so that the exits for a null member or null axis still hand back a
            // non-null list.
            intersections = new List<Triple>();

            if (member == null)
                return false;

            if (member.Axis == null)
                return false;

            // find nearby bender center lines
            intersections = CurvePlaneIntersection.Intersect(member.Axis, Plane);

            // An empty result gives false, so Execute leaves that member's operations unchanged.
            return intersections.Count > 0;
        }
    }
}
