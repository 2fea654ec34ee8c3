/*
 * Extends a solver problem with lookups of its variables: normals per member segment, member types
 * and X and Y justifications per member, and connection types per connection. Each lookup has a
 * matching add method.
 */
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Geometry;
using RenraNex.Connections;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Model.Solver
{
    public interface IContextCsp : IProblem
    {
        /// <summary>
        /// The key pairs a member id with a segment index, so each segment of a member can hold its
        /// own normal variable, whose value is a Vector3d.
        /// </summary>
        Dictionary<(Guid, int), IVariable<(Member, MemberSegment), Vector3d>>
            NormalVariables
        { get; }

        /// <summary>
        /// Dictionary keys allow at most one variable per member id, and the same holds for the
        /// justification and connection dictionaries below.
        /// </summary>
        Dictionary<Guid, IVariable<Member, IMemberType>>
            MemberTypeVariables
        { get; }

        Dictionary<Guid, IVariable<Member, XJustification>>
            XJustificationVariables
        { get; }

        Dictionary<Guid, IVariable<Member, YJustification>>
            YJustificationVariables
        { get; }

        Dictionary<Guid, IVariable<Connection, IConnectionType>>
            ConnectionTypeVariables
        { get; }

        /// <summary>
        /// The variable is stored under the pair of member id and segment index that is passed in.
        /// </summary>
        void AddNormalVariable(
            Guid memberId, int segmentIndex,
            IVariable<(Member, MemberSegment), Vector3d> variable);

        void AddMemberTypeVariable(
            Guid memberId, IVariable<Member, IMemberType> variable);

        void AddXJustificationeVariable(
            Guid memberId, IVariable<Member, XJustification> variable);

        void AddYJustificationeVariable(
            Guid memberId, IVariable<Member, YJustification> variable);

        /// <summary>
        /// The variable belongs to a connection and is keyed by its id.
        /// </summary>
        void AddConnectionTypeVariable(
            Guid connectionId, IVariable<Connection, IConnectionType> variable);
    }
}
