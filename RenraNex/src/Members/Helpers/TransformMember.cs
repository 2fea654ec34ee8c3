/*
 * Applies a transform to a member's axis; for scale transforms, user operations keep their world
 * positions, and any that fall off the scaled axis are dropped.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Operations;
using System.Linq;

namespace RenraNex.Members.Helpers
{
    public static class TransformMember
    {
        public static void Execute(Member member, Transform transform)
        {
            if (!transform.IsScale())
            {
                member.Axis.Transform(transform);
                return;
            }

            // User operations only
            var operations = member.Operations.Where(op => op.OperationSource == OperationSource.User).ToList();
            // Points are captured before the transform and are not transformed, so each operation
            // stays at its place in space.
            var opPts = operations.ToDictionary(op => op, op => member.Axis.PointAtParameter(op.Location));

            member.Axis.Transform(transform);

            foreach (IOperation operation in operations)
            {
                double newParam = member.Axis.ParameterAtPoint(opPts[operation]);

                if (Domain.Normal.Includes(newParam, false, 0))
                {
                    operation.Location = newParam;
                }
                else
                {
                    member.Operations.Remove(operation);
                }
            }
        }
    }
}
