/*
 * Turns a runtime type test into one n-ary constraint over the member type variables of every
 * member at a connection. AllMembers chooses whether all of the assigned member types or any one
 * of them must pass the test.
 */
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
    /// The member types at a connection are of the given type: all of them when
    /// <see cref="AllMembers"/> is set, otherwise at least one.
    /// </summary>
    [Serializable]
    public class IncludesMembersOfType : ComponentConstraintTemplate<Connection, IConnectionType>
    {
        public Type MemberTypeType { get; set; }
        public bool AllMembers { get; set; }

        public IncludesMembersOfType(Type memberTypeType, bool allMembers)
        {
            MemberTypeType = memberTypeType;
            AllMembers = allMembers;
        }

        public override List<IConstraint> CreateConstraints(IContextCsp csp, Connection component, IConnectionType type)
        {
            var variables = component.MemberIds.Select(id => csp.MemberTypeVariables[id]);
            // IsInstanceOfType also accepts subclasses and implementers of MemberTypeType, and a
            // null value fails. With no members, All gives true and Any gives false.
            return new List<IConstraint>
            {
                new NaryConstraint<Member, IMemberType>(variables, values => AllMembers
                    ? values.Values.All(MemberTypeType.IsInstanceOfType)
                    : values.Values.Any(MemberTypeType.IsInstanceOfType))
            };
        }
    }
}
