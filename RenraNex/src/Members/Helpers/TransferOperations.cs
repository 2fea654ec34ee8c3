/*
 * Copies operations from one member onto another that overlaps it, with flags choosing which of
 * the three operation lists to copy. Each operation is turned into a point on the source axis and
 * kept only if that point lies on the target axis. There it gets a location measured along the
 * target and is appended to the target's matching list.
 */
using System.Collections.Generic;
using STUDIO.Core.Geometry;
using RenraNex.Operations;
using RenraNex.Projects;

namespace RenraNex.Members.Helpers
{
    public static class TransferOperations
    {
        #region Methods
        
        public static void Execute(Member fromMember, Member toMember, bool includeMemberOperatiosn, bool includedConnectionOperations, bool includeUserOperations)
        {
            if (includeMemberOperatiosn)
            {
                toMember.MemberOperations.AddRange(GetTransferedOperations(fromMember, toMember, fromMember.MemberOperations));
            }

            if (includedConnectionOperations)
            {
                toMember.ConnectionOperations.AddRange(GetTransferedOperations(fromMember, toMember, fromMember.ConnectionOperations));
            }

            if (includeUserOperations)
            {
                toMember.UserOperations.AddRange(GetTransferedOperations(fromMember, toMember, fromMember.UserOperations));
            }
        }
        
        #endregion
        #region Helpers

        private static List<IOperation> GetTransferedOperations(Member fromMember, Member toMember, IEnumerable<IOperation> operations)
        {
            var newOperations = new List<IOperation>();
            foreach (var operation in operations)
            {
                // Location is a distance along the member, so dividing by length gives the axis
                // parameter; e.g. 2.5 on a 10-long member is parameter 0.25.
                var operationLocation = fromMember.Axis.PointAtParameter(operation.Location / fromMember.Length);
                // Operations whose point lies off the target axis by the project distance
                // tolerance or more are dropped, not clamped.
                if (toMember.Axis.DistanceTo(operationLocation) < RenraNexProject.ActiveProject.DistanceTolerance)
                {
                    // Multiplying back by the target's length turns the parameter into a distance
                    // on the target member.
                    var newLocation = toMember.Axis.ParameterAtPoint(operationLocation) * toMember.Length;
                    var newOperation = operation.Duplicate();
                    newOperation.Location = newLocation;
                    newOperations.Add(newOperation);
                }
            }

            return newOperations;
        }
        
        #endregion
    }
}
