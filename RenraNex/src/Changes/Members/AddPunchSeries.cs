/*
 * Places a series of punch operations along a member. Apply turns the intersector's parameters
 * into a domain in length units, widens it by Inflation, and hands it, with the punch type's
 * length domain, to Strategy, which returns the domains the punches occupy. Each result is mapped
 * back to a normalized location, and a duplicate of PunchPrototype is placed there. Copies that
 * pass the optional OperationCondition are appended to member.Operations before the member's type
 * finalizes details. The punch type comes from the prototype or, failing that, from the member's
 * machine by name; without one, nothing is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Algorithms.DomainSpaces;
using STUDIO.Core.Algorithms.DomainSpaces.Abstractions;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Conditions.MemberOperation;
using RenraNex.Machines;

namespace RenraNex.Changes.Members
{
    public class AddPunchSeries : Change<Member>
    {
        public ICondition<MemberOperationPair> OperationCondition { get; set; }
        public IMemberIntersector Intersector { get; set; }
        public IMachine1dPunch PunchPrototype { get; set; }
        public IDomainDistributionStrategy Strategy { get; set; }
        public double Inflation { get; set; }
        public double Tolerance { get; set; }

        [JsonConstructor]
        public AddPunchSeries(IMachine1dPunch punchPrototype, IMemberIntersector intersector, IDomainDistributionStrategy strategy, double inflation, double tolerance, ICondition<MemberOperationPair> operationCondition = null)
        {
            PunchPrototype = punchPrototype;
            Intersector = intersector;
            Strategy = strategy;
            Inflation = inflation;
            Tolerance = tolerance;
            OperationCondition = operationCondition;
        }

        /// <summary>
        /// Leaves Inflation and Tolerance at 0 and sets no condition.
        /// </summary>
        public AddPunchSeries(IMachine1dPunch punchPrototype, IMemberIntersector intersector, IDomainDistributionStrategy strategy)
        {
            PunchPrototype = punchPrototype;
            Intersector = intersector;
            Strategy = strategy;
        }

        public override void Apply(Member member)
        {
            if (!Intersector.TryGetIntersection(member, Tolerance, out var intersection))
                return;

            // Intersection values are multiplied by member.Length, so the domain is in length
            // rather than parameter units; locations are divided by Length again further down.
            var memberDomain = new Domain(intersection.Select(i => i * member.Length)).Inflate(Inflation);
            var inputDomainSpace = new DomainSpace([memberDomain]);

            // Without a punch type nothing is added and FinalizeDetails is not called.
            if (!TryGetPunchType(member, out var opType))
                return;
            var prototypeDomain = opType?.GetLengthDomain();

            if (prototypeDomain == null)
                return;

            // This is the parameter at which the punch's length domain holds the value 0;
            // remapping it on each distributed domain gives where that point of the punch falls
            // along the member.
            var prototypeCenter = prototypeDomain.RemapValueToParameter(0);
            // Worked example: on a member of length 2000, a distributed domain whose remapped
            // point is 500 yields location 500 / 2000 = 0.25, the normalized form used for
            // Location.
            var locations = Strategy.Distribute(inputDomainSpace, prototypeDomain).Select(d => d.RemapParameterToValue(prototypeCenter) / member.Length).ToList();

            var newOperations = new List<IOperation>();
            foreach (var location in locations)
            {
                var operation = PunchPrototype.Duplicate();
                operation.Location = location;
                if (OperationCondition == null || OperationCondition.Check(new MemberOperationPair(member, operation)))
                    newOperations.Add(operation);
            }

            member.Operations.AddRange(newOperations);
            member.MemberType?.FinalizeDetails(member);
        }

        /// <summary>
        /// Prefers the prototype's own Type. Only when that is null does it ask the member's
        /// machine, if it is a punch machine, for an operation with the prototype's Name. It
        /// returns true only with a non-null type.
        /// </summary>
        private bool TryGetPunchType(Member member, out IMachine1dPunchType opType)
        {
            opType = null;
            if (PunchPrototype.Type != null)
            {
                opType = PunchPrototype.Type;
                return true;
            }

            if (member.MemberType?.Machine is IPunchMachine1d punchMachine)
            {
                opType = punchMachine.GetOperation(PunchPrototype.Name);
                return opType != null;
            }

            return opType != null;
        }
    }
}
