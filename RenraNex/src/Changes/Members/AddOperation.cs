/*
 * Adds copies of an operation to a member at each location returned by an intersector, keeping
 * only the copies that pass an optional condition. Apply asks Intersector for the intersection at
 * Tolerance and duplicates OperationPrototype once per location. It tests each copy against
 * OperationCondition, appends the copies that pass to member.Operations in one batch, and then
 * lets the member's type finalize details.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Machines;

namespace RenraNex.Changes.Members
{
    public class AddOperation : Change<Member>
    {
        public ICondition<MemberOperationPair> OperationCondition { get; set; }
        public IMemberIntersector Intersector { get; set; }
        public IOperation OperationPrototype { get; set; }
        public double Tolerance { get; set; }

        [JsonConstructor]
        public AddOperation(IOperation operationPrototype, IMemberIntersector intersector, double tolerance, ICondition<MemberOperationPair> operationCondition = null)
        {
            OperationPrototype = operationPrototype;
            Intersector = intersector;
            Tolerance = tolerance;
            OperationCondition = operationCondition;
        }

        /// <summary>
        /// Leaves Tolerance at 0 and OperationCondition null, so every copy is kept.
        /// </summary>
        public AddOperation(IOperation operationPrototype, IMemberIntersector intersector)
        {
            OperationPrototype = operationPrototype;
            Intersector = intersector;
        }

        public override void Apply(Member member)
        {
            // When the intersector reports no intersection, the member is left untouched: no
            // operations are added and details are not finalized.
            if (!Intersector.TryGetIntersection(member, Tolerance, out var intersection))
                return;

            var newOperations = new List<IOperation>();
            
            foreach (var location in intersection)
            {
                // Each location gets its own duplicate, so only copies reach the member and no two
                // copies share a Location.
                var operation = OperationPrototype.Duplicate();
                operation.Location = location;
                // A null condition accepts every copy; otherwise the pair of member and candidate
                // operation decides.
                if (OperationCondition == null || OperationCondition.Check(new MemberOperationPair(member, operation)))
                    newOperations.Add(operation);
            }

            member.Operations.AddRange(newOperations);
            // This runs even when every candidate was rejected, and is skipped only when the
            // member has no type.
            member.MemberType?.FinalizeDetails(member);
        }
    }
}
