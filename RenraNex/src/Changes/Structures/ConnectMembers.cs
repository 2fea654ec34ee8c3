/*
 * Creates connections of one type among a structure's members, optionally limited to those a
 * condition accepts. The connection type is registered with the structure first. A
 * ConnectionGenerator then proposes connections from the filtered members and the structure's
 * member types. Proposals whose member set equals an existing connection's are dropped. The rest
 * are given the type and structure, checked with IsValidTypeFor and handed to AddConnections.
 */
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    public class ConnectMembers : Change<Structure>
    {
        public ICondition<Member> Condition { get; set; }
        public IConnectionType Type { get; set; }
        public double DistanceTolerance { get; set; }
        public double AngularTolerance { get; set; }

        /// <summary>
        /// A null condition means every member in the structure is a candidate.
        /// </summary>
        public ConnectMembers(IConnectionType type, double distanceTolerance, double angularTolerance) : this(type, distanceTolerance, angularTolerance, null) { }
        public ConnectMembers(IConnectionType type, double distanceTolerance, double angularTolerance, ICondition<Member> condition)
        {
            Type = type;
            DistanceTolerance = distanceTolerance;
            AngularTolerance = angularTolerance;
            Condition = condition;
        }

        public override void Apply(Structure structure)
        {
            // Add the connection type to the structure if it doesn't already exist
            if (!structure.ConnectionTypes.Contains(Type))
            {
                // The check looks at the type objects, but only the type's id is appended.
                structure.ConnectionTypeIds.Add(Type.Id);
            }

            // Filter members by condition
            var filteredMembers = Condition is null ? structure.Members : structure.Members.Where(Condition.Check);

            // Create connections between members
            var connections = new ConnectionGenerator([Type], structure.MemberTypes)
            {
                DistanceTolerance = DistanceTolerance,
                AngularTolerance = AngularTolerance
            }.GenerateConnections(filteredMembers);

            // Remove duplicate connections
            var existingSets = new HashSet<HashSet<Guid>>(structure.Connections.Select(c => new HashSet<Guid>(c.MemberIds)), HashSet<Guid>.CreateSetComparer());
            // Connections are compared as unordered member id sets, so an existing {A,B} also
            // rejects a new {B,A}. New connections are not compared with each other here.
            connections = connections.Where(c => !existingSets.Contains(new HashSet<Guid>(c.MemberIds))).ToList();

            // Configure new connections
            foreach (var connection in connections)
            {
                // The type and structure are set before the validity filter below runs, so
                // IsValidTypeFor sees each connection fully configured.
                connection.ConnectionTypeId = Type.Id;
                connection.Context = structure;
            }

            // Filter connections by their types
            connections = connections.Where(c => Type.IsValidTypeFor(c, false)).ToList();

            // Add generated connections to the structure
            AddConnections.Execute(structure, connections);
        }
    }
}
