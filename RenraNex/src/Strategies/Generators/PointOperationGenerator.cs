/*
 * Finds where a member's axis passes through a fixed point, within the active project's distance
 * tolerance, for the intersect-based operation generator.
 */
using STUDIO.Core.Evaluation;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Lines.Inclusion;
using STUDIO.Core.Graphics.Shapes;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.Strategies.Generators
{
    public class PointOperationGenerator : IntersectOperationGenerator
    {
        public Triple Point { get; set; }
        public PointOperationGenerator(Triple point, IOperation operationPrototype) : base(operationPrototype)
        {
            Point = point;
        }

        protected override bool TryGetIntersection(Member member, out List<Triple> intersections)
        {
            // The list is always created, so callers get an empty list, never null, when false is
            // returned.
            intersections = new List<Triple>();
            if (member == null)
                return false;
            if (member.Axis == null)
                return false;
            if(member.Axis.DistanceTo(Point) <= RenraNexProject.ActiveProject.DistanceTolerance)
            {
                // The point is projected onto the axis through its parameter, so the reported
                // point lies on the axis rather than at Point itself.
                intersections.Add(member.Axis.PointAtParameter(member.Axis.ParameterAtPoint(Point)));
                return true;
            }
            return false;
        }
    }
}
