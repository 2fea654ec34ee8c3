/*
 * Places a drawing point at each member operation that passes the condition, by evaluating the
 * member's axis at the operation's location parameter and projecting it onto the view plane.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Drawings.Points.Members
{
    public class OperationPoints : PointGenerator<Member>
    {
        public ICondition<IOperation> OperationCondition { get; set; }

        public OperationPoints(ICondition<IOperation> operationCondition)
        {
            OperationCondition = operationCondition;
        }

        public override List<Point2d> GetPoints(Member item, ViewSettings view)
        {
            // Points follow the member's operation order, and no passing operations gives an empty
            // list.
            return item.Operations.Where(op => OperationCondition.Check(op))
                .Select(op => item.Axis.PointAtParameter(op.Location).To2d(view.Plane))
                .ToList();
        }
    }
}
