/*
 * Accepts an assignment of member types only when every type is a stud type, at least one has a C
 * or U section and at least one has an R section.
 */
using STUDIO.Core.Algorithms.Csp;
using RenraNex.Members;
using RenraNex.Model.Solver.Constraints.Connections;
using RenraNex.Stud.MemberTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.ConnectionTypes.Extendable
{
    [Serializable]
    public class StudExtendableMemberTypesConstraintTemplate : InvolvedMemberTypesBase
    {
        protected override bool Predicate(Dictionary<IVariable<Member, IMemberType>, IMemberType> dictionary)
        {
            var values = dictionary.Values;
            // A single non-stud type rejects the whole assignment. An empty dictionary passes this
            // check but fails the section checks below.
            if (!values.All(t => t is StudMemberType)) { return false; }
            var memberTypes = values.OfType<StudMemberType>();

            if (!memberTypes.Any(t => t.Section == StudSection.C || t.Section == StudSection.U)) { return false; }
            if (!memberTypes.Any(t => t.Section == StudSection.R)) { return false; }

            return true;
        }
    }
}
