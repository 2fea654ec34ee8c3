/*
 * Builds candidate connections by asking each configured connection type whether it can join a
 * pair of members. The list overload pairs every member with those after it, so each unordered
 * pair is tested once. The pair overload works on duplicates with Normal cleared and MemberTypeId
 * emptied. It records a connection only when at least one type accepts the pair, listing every
 * accepting type id.
 */
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.ConnectionGenerators
{
    using Members;

    public class Default_ConnectionGenerator : ConnectionGeneratorBase
    {
        public bool AllowParallelConnection { get; set; }
        private List<ConnectionType> _connectionTypes = new();
        private List<IMemberType> _memberTypes = new();

        public Default_ConnectionGenerator(IEnumerable<ConnectionType> connectionTypes, IEnumerable<IMemberType> memberTypes)
        {
            _connectionTypes = connectionTypes.ToList();
            _memberTypes = memberTypes.ToList();
        }

        public override List<Connection> GenerateConnections(IEnumerable<Member> members)
        {
            var connections = new List<Connection>();
            var toCheck = new Queue<Member>(members);
            // One dequeue per member, leaving only later members in the queue. With A, B and C the
            // pairs tested are A–B and A–C, then B–C, then C against none.
            for (int i = 0; i < members.Count(); i++)
            {
                var currentMember = toCheck.Dequeue();
                connections.AddRange(GenerateConnections(currentMember, toCheck));
            }
            return connections;
        }
        public override List<Connection> GenerateConnections(Member member, IEnumerable<Member> otherMembers)
        {
            // Duplicates keep the caller's members unchanged when Normal and MemberTypeId are
            // cleared. The returned connections reference these duplicates, not the originals.
            var mockMember = member.Duplicate();
            mockMember.Normal = null;
            mockMember.MemberTypeId = Guid.Empty;


            var otherMembersList = otherMembers.Select(m => m.Duplicate()).ToList();
            otherMembersList.ForEach(m => m.Normal = null);
            otherMembersList.ForEach(m => m.MemberTypeId = Guid.Empty);

            var membersToConsider = new List<Member>();
            membersToConsider.Add(mockMember);
            membersToConsider.AddRange(otherMembersList);

            var mockStructure = new Structure(membersToConsider, _memberTypes.Select(mt => mt.Id), new List<Guid>(), new List<Connection>());

            var connections = new List<Connection>();
            foreach (var otherMember in otherMembersList)
            {
                // Every configured type is asked with the same distance and angular tolerances. A
                // pair accepted by no type produces no connection.
                var connectionTypesToConsider = _connectionTypes.Where(ct => ct.CanConnect(new[] { mockMember, otherMember }, DistanceTolerance, AngularTolerance));
                if (connectionTypesToConsider.Any())
                {
                    //it is possible to add specialised connections
                    var connection = new Connection(mockMember, otherMember)
                    {
                        PlanarityTolerance = AngularTolerance,
                        AllowedConnectionTypeIds = connectionTypesToConsider.Select(ct => ct.Id).ToList()
                    };
                    // PlanarityTolerance is set from the angular tolerance, not the distance
                    // tolerance.
                    connections.Add(connection);
                }
            }

            return connections;
        }
    }
}
