/*
 * Splits structure members where configured intersectors find intersections and joins the
 * resulting pieces with generated connections. Execute groups each member under the first setup
 * whose condition passes and whose intersector finds an intersection. It then records every
 * setup's member and connection type ids on the structure, splits and connects each grouped
 * member, and regenerates the structure once at the end. CreateFrom builds setups from parallel
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.MemberTypes;
using RenraNex.Members.Helpers;
using RenraNex.Connections.ConnectionGenerators;

namespace RenraNex.Stud.Functions
{
    public class AddExtendableDetail
    {
        private readonly List<AddExtendableDetailSetup> _setups;

        public AddExtendableDetail(IEnumerable<AddExtendableDetailSetup> setups)
        {
            _setups = setups.ToList();
        }

        public void Execute(Structure structure)
        {
            foreach (var pair in CreateSetupGroups(structure))
            {
                var setup = pair.Key;

                structure.MemberTypeIds.Add(setup.MemberType.Id);
                structure.ConnectionTypeIds.Add(setup.ConnectionType.Id);

                foreach (var member in pair.Value)
                {
                    if (TrySplit(member, setup, out var splitMembers))
                    {
                        GenerateConnections(structure, splitMembers, setup.ConnectionType);
                    }
                }
            }

            structure.Regenerate();
        }

        private Dictionary<AddExtendableDetailSetup, List<Member>> CreateSetupGroups(Structure structure)
        {
            // Every setup gets a group, even one that matches no member, so its ids are still
            // added in Execute; the same setup instance listed twice makes ToDictionary throw.
            var groups = _setups.ToDictionary(s => s, _ => new List<Member>());

            foreach (var member in structure.Members)
            {
                // Setup order is priority: a member joins only the first matching setup's group.
                // The intersection found here is discarded and recomputed in TrySplit.
                var matchingSetup = _setups.FirstOrDefault(s =>
                    s.Condition.Check(member) && s.Intersector.TryGetIntersection(member, out _));

                if (matchingSetup != null)
                {
                    groups[matchingSetup].Add(member);
                }
            }

            return groups;
        }

        private void GenerateConnections(Structure structure, List<Member> members, IConnectionType connectionType)
        {
            var generator = new ConnectionGenerator(new[] { connectionType },
                members.Select(m => m.MemberType).OfType<IMemberType>());
            
            var connections = generator.GenerateConnections(members);

            foreach (var connection in connections)
            {
                // Each generated connection gets the setup's connection type id before being added
                // to the structure.
                connection.ConnectionTypeId = connectionType.Id;
            }

            structure.AddConnections(connections);
        }

        private bool TrySplit(Member member, AddExtendableDetailSetup setup, out List<Member> splitMembers)
        {
            splitMembers = new List<Member>();
            if (!setup.Intersector.TryGetIntersection(member, out var intersections))
            {
                return false;
            }

            // Splits with a tolerance of 0.001; fewer than two pieces means the member was not
            // actually cut, so no connections are generated.
            splitMembers = Split.Execute(member, intersections, 0.001);

            if (splitMembers.Count < 2)
            {
                return false;
            }

            // The first piece keeps its member type and gets ".C"; later pieces take the setup's
            // member type and ".R", so "S1" cut into three gives "S1.C", "S1.R", "S1.R".
            splitMembers.First().Name += ".C";

            foreach (var splitMember in splitMembers.Skip(1))
            {
                splitMember.MemberType = setup.MemberType;
                splitMember.Name += ".R";
            }

            return true;
        }
    }

    public class AddExtendableDetailSetup
    {
        public StudExtendableConnectionType ConnectionType { get; }
        public StudMemberType MemberType { get; }
        public IMemberIntersector Intersector { get; }
        public ICondition<Member> Condition { get; }

        /// <summary>
        /// With the always-true condition, only the intersector decides whether a member matches.
        /// </summary>
        public AddExtendableDetailSetup(StudExtendableConnectionType connectionType, StudMemberType memberType, IMemberIntersector intersector)
            : this(connectionType, memberType, intersector, new TrueCondition<Member>())
        {
        }

        public AddExtendableDetailSetup(StudExtendableConnectionType connectionType, StudMemberType memberType, IMemberIntersector intersector, ICondition<Member> condition)
        {
            ConnectionType = connectionType;
            MemberType = memberType;
            Intersector = intersector;
            Condition = condition;
        }
        
        public static List<AddExtendableDetailSetup> CreateFrom(
            List<StudExtendableConnectionType> connectionTypes,
            List<StudMemberType> memberTypes,
            List<IMemberIntersector> intersectors,
            List<ICondition<Member>> conditions)
        {
            // An empty conditions list gets a TrueCondition added, which changes the caller's
            // list.
            if (conditions.Count == 0)
            {
                conditions.Add(new TrueCondition<Member>());
            }
            
            // One setup is built per entry of the longest list, and shorter lists repeat their
            // last entry. For example, 2 connection types, 1 member type, 3 intersectors and no
            // conditions give (c0,m0,i0,true), (c1,m0,i1,true), (c1,m0,i2,true).
            var count = new[] { connectionTypes.Count, memberTypes.Count, intersectors.Count, conditions.Count }.Max();
            var setups = new List<AddExtendableDetailSetup>();

            for (var i = 0; i < count; i++)
            {
                // If any of the other lists is empty, its index becomes -1 and this throws.
                var connectionType = connectionTypes[Math.Min(i, connectionTypes.Count - 1)];
                var memberType = memberTypes[Math.Min(i, memberTypes.Count - 1)];
                var intersector = intersectors[Math.Min(i, intersectors.Count - 1)];
                var condition = conditions[Math.Min(i, conditions.Count - 1)];
                setups.Add(new AddExtendableDetailSetup(connectionType, memberType, intersector, condition));
            }

            return setups;
        }
    }
}
