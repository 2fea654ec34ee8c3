/*
 * Checks whether some other operation on the same member, among those passing OperationFilter,
 * lies within CheckDistance of the pair's operation along the member.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Operations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Conditions.MemberOperation
{
    [Serializable]
    public class IsCloseToOtherOperation : Condition<MemberOperationPair>
    {
        public double CheckDistance { get; set; }
        public ICondition<IOperation> OperationFilter { get; set; }

        public IsCloseToOtherOperation(double checkDistance, ICondition<IOperation> operationFilter)
        {
            CheckDistance = checkDistance;
            OperationFilter = operationFilter;
        }

        public override bool Check(MemberOperationPair value)
        {
            // The pair's own operation is excluded by != comparison; the filtered query is
            // deferred and is run again by Any and by OrderBy.
            IEnumerable<IOperation> operations = value.Member.Operations.Where(op => op != value.Operation).Where(OperationFilter.Check);

            // A member with no other matching operation has nothing nearby, so the check fails.
            if (!operations.Any())
                return false;

            // Nearest by Location difference; example: Locations 0.40 and 0.45 on a member of
            // length 600 give 240 and 270, which pass only if CheckDistance is at least 30.
            IOperation closestOperation = operations.OrderBy(op => Math.Abs(value.Operation.Location - op.Location)).First();

            double closestParameter = closestOperation.Location * value.Member.Length;
            double operationParameter = value.Operation.Location * value.Member.Length;

            return Math.Abs(closestParameter - operationParameter) <= CheckDistance;
        }
    }
}
