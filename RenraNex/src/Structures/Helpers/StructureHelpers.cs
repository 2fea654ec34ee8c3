/*
 * Extension helpers that keep a Structure's members, connections and assemblies consistent with
 * one another. Connections are built by ConnectionGenerator and linked in AddConnections, which
 * records each connection id on its members. Removal, replacement and extraction update three
 * links together: member.ConnectionIds, connection.MemberIds, and the pairing of member.AssemblyId
 * with assembly.MemberIds. Extraction copies a subset of members into a new Structure and
 * regenerates it. Only if that regeneration succeeds is the source structure pruned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures;
using RenraNex.Connections;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Members;

namespace RenraNex.Structures.Helpers
{
    public static class StructureHelpers
    {
        /// <summary>
        /// The single member is wrapped in a one-element collection expression so it takes the same
        /// path as a batch.
        /// </summary>
        public static void AddMember(this Structure structure, Member member) => AddMembers(structure, [member]);
        /// <summary>
        /// Generates connections in two passes. The first pairs each new member with the members
        /// that were already present. The second pairs the new members with each other. All results
        /// are then linked through AddConnections.
        /// </summary>
        public static void AddMembers(this Structure structure, IEnumerable<Member> members)
        {
            ConnectionGenerator connectionGenerator = new ConnectionGenerator(structure.ConnectionTypes, structure.MemberTypes);
            List<Connection> connections = new List<Connection>();
            // Captured once before the loop, so the first pass pairs new members only with the
            // members that were present at the start of the call.
            List<Member> structureMembers = structure.GetMembers();
            foreach (Member newMember in members) {
                newMember.SwitchContext(structure);
                connections.AddRange(connectionGenerator.GenerateConnections(newMember, structureMembers));
            }
            connections.AddRange(connectionGenerator.GenerateConnections(members));
            AddConnections(structure, connections);
        }

        /// <summary>
        /// Places each member in the first neighbor assembly that accepts it, then in any structure
        /// assembly that accepts it, and otherwise in a new Frame built from the member. A member
        /// whose AssemblyId is already set and that no neighbor accepts keeps its current
        /// assignment.
        /// </summary>
        public static void AddMembersToAssemblies(this Structure structure, IEnumerable<Member> members)
        {
            foreach (Member member in members) {
                // Add member to neighbors assemblies
                foreach (Assemblies.IAssembly neighborAssembly in member.Neighbors.Where(n => n.AssemblyId != Guid.Empty).Select(n => n.Assembly).Distinct()) {
                    if (neighborAssembly.CanAdd(member)) {
                        if (!neighborAssembly.MemberIds.Contains(member.Id)) {
                            neighborAssembly.MemberIds.Add(member.Id);
                        }
                        member.AssemblyId = neighborAssembly.Id;
                        break;
                    }
                }
                if (member.AssemblyId == Guid.Empty) {
                    // Add member to other assemblies
                    foreach (Assemblies.IAssembly assembly in structure.Assemblies) {
                        if (assembly.CanAdd(member))
                        {
                            if (!assembly.MemberIds.Contains(member.Id)) {
                                assembly.MemberIds.Add(member.Id);
                            }
                            member.AssemblyId = assembly.Id;
                            break;
                        }
                    }
                    if (member.AssemblyId == Guid.Empty && member.AssemblyId == Guid.Empty) {
                        Assemblies.Frame frame = new Assemblies.Frame(member);
                        member.AssemblyId = frame.Id;
                        structure.Assemblies.Add(frame);
                    }
                }
            }
        }

        /// <summary>
        /// Throws if the id is unknown. It then unlinks every connection of the member, detaches
        /// the member from its assembly, and drops that assembly once it has no members left. For
        /// example, a Frame holding only this member is removed from structure.Assemblies.
        /// </summary>
        public static void RemoveMember(this Structure structure, Guid memberId)
        {
            if (!structure.Members.TryGet(memberId, out Member member) || member == null) {
                throw new InvalidOperationException("Member does not exist in structure.");
            }
            // ToList snapshots the ids, because RemoveConnection removes each id from
            // member.ConnectionIds while this loop is still running.
            foreach (Guid connectionId in member.ConnectionIds.ToList()) {
                RemoveConnection(structure, connectionId);
            }
            member.Assembly?.MemberIds.Remove(memberId);
            if (member.Assembly?.MemberIds.Count == 0) {
                structure.Assemblies.Remove(member.Assembly.Id);
            }
            structure.Members.Remove(memberId);
        }

        public static void RemoveMembers(this Structure structure, IEnumerable<Guid> memberIds)
        {
            // The ids are snapshotted because callers such as the condition overload pass a lazy
            // query over structure.Members, and that collection shrinks as members are removed.
            foreach (Guid memberId in memberIds.ToList()) {
                RemoveMember(structure, memberId);
            }
        }

        public static void RemoveMembers(this Structure structure, ICondition<Member> condition) => RemoveMembers(structure, structure.Members.Where(condition.Check).Select(m => m.Id));

        public static void AddConnection(this Structure structure, Connection connection) => AddConnections(structure, [connection]);

        /// <summary>
        /// Each connection's member ids are all resolved before any member is modified, so a
        /// connection that names a missing member leaves its own members untouched. Connections
        /// that come earlier in the same call stay linked.
        /// </summary>
        public static void AddConnections(this Structure structure, IEnumerable<Connection> connections)
        {
            foreach (Connection connection in connections) {
                List<Member> members = new List<Member>();
                foreach (Guid memberId in connection.MemberIds) {
                    if (!structure.Members.TryGet(memberId, out Member member)) {
                        throw new InvalidOperationException("Cannot add connection that involves a member that does not exist in structure.");
                    }
                    members.Add(member);
                }
                foreach (Member member in members) {
                    member.ConnectionIds.Add(connection.Id);
                }
                connection.SwitchContext(structure);
            } 
        }

        /// <summary>
        /// Throws if the connection is absent. Member ids that no longer resolve are skipped. With
        /// keepDetails, the type's details are executed on the connection, and operations created
        /// by this connection are re-marked as user-sourced.
        /// </summary>
        public static void RemoveConnection(this Structure structure, Guid connectionId, bool keepDetails = false)
        {
            if (!structure.Connections.TryGet(connectionId, out Connection connection) || connection == null) {
                throw new InvalidOperationException("Connection does not exist in structure.");
            }
            List<Member> members = new List<Member>();
            foreach (Guid memberId in connection.MemberIds) {
                if (structure.Members.TryGet(memberId, out Member member) && member != null) {
                    if (keepDetails) {
                        // This runs inside the per-member loop, so for a two-member connection the
                        // details execute once for each member that is found.
                        foreach (var detail in connection.ConnectionType.GetDetails(connection)) {
                            detail.Execute(connection);
                        }
                        foreach (var operation in member.Operations) {
                            if (operation.Creator == connectionId) {
                                operation.OperationSource = Operations.OperationSource.User;
                            }
                        }
                    }
                    member.ConnectionIds.Remove(connectionId);
                    members.Add(member);
                }
            }
            structure.Connections.Remove(connectionId);
        }

        public static void RemoveConnections(this Structure structure, List<Guid> connectionIds, bool keepDetails = false)
        {
            foreach (Guid connectionId in connectionIds) {
                RemoveConnection(structure, connectionId, keepDetails);
            }
        }

        public static void RemoveConnections(this Structure structure, ICondition<Connection> condition, bool keepDetails = false)
        {
            // ToList snapshots the matches before removal begins, because RemoveConnection mutates
            // structure.Connections.
            foreach (Connection connection in structure.Connections.Where(condition.Check).ToList()) {
                RemoveConnection(structure, connection.Id, keepDetails);
            }
        }

        /// <summary>
        /// Every connection must already exist by id, or the method throws. Replacements made
        /// before the throw remain in place.
        /// </summary>
        public static void ReplaceConnections(this Structure structure, IEnumerable<Connection> connections)
        {
            foreach (Connection connection in connections) {
                if (!structure.Connections.TryGet(connection.Id, out Connection currentConnection)) {
                    throw new InvalidOperationException("Connection does not exist in structure.");
                }
                structure.Connections.Replace(connection);
                connection.SwitchContext(structure);
            }
        }

        /// <summary>
        /// Builds a new structure from duplicates of every member, connection and assembly, and
        /// deduplicates the type ids. An empty newName takes the first structure's name, and First
        /// throws on an empty sequence.
        /// </summary>
        public static Structure CombineStructures(IEnumerable<Structure> structures, string newName = "")
        {
            IEnumerable<RenraNex.Members.Member> members = structures.SelectMany(s => s.Members.Select(m => m.Duplicate()));           
            IEnumerable<Connection> connections = structures.SelectMany(s => s.Connections.Select(c => c.Duplicate()));
            // Materialized with ToList so the Parent assignment below reaches the same instances
            // that the Table holds.
            IEnumerable<Assemblies.IAssembly> assemblies = structures.SelectMany(s => s.Assemblies.Select(a => a.Duplicate())).ToList();

            IEnumerable<Guid> memberTypeIds = structures.SelectMany(s => s.MemberTypeIds).Distinct();
            IEnumerable<Guid> connectionTypeIds = structures.SelectMany(s => s.ConnectionTypeIds).Distinct();

            newName = newName == string.Empty ? structures.First().Name : newName;
            Structure newStructure = new Structure(members, memberTypeIds, connectionTypeIds, connections) { Name = newName, Assemblies = new Table<Assemblies.IAssembly>(assemblies) };
            foreach (Assemblies.IAssembly assembly in assemblies) {
                assembly.Parent = newStructure;
            }
            return newStructure;
        }

        /// <summary>
        /// Connects only the listed members, using a single connection type. A candidate is dropped
        /// if its member-id set equals that of any existing connection, whatever its type. For
        /// example, a candidate {A,B} is dropped when B–A already exists. Ids missing from the
        /// structure fail when the lazy Select is enumerated.
        /// </summary>
        public static void ConnectMembers(this Structure structure, IEnumerable<Guid> memberIds, IConnectionType type, double distanceTolerance, double angularTolerance)
        {
            if (!structure.ConnectionTypes.Contains(type)) {
                structure.ConnectionTypeIds.Add(type.Id);
            }
            IEnumerable<Member> members = memberIds.Select(id => structure.Members[id]);
            // Create new connections
            List<Connection> connections = new ConnectionGenerator([type], structure.MemberTypes) { DistanceTolerance = distanceTolerance, AngularTolerance = angularTolerance }
            .GenerateConnections(members);
            // Convert existing connections to sets of member IDs for comparison
            IEnumerable<HashSet<Guid>> existingSets = structure.Connections.Select(c => new HashSet<Guid>(c.MemberIds));
            // Filter out duplicate connections
            connections = connections.Where(c => !HashSetInCollection(existingSets, new HashSet<Guid>(c.MemberIds))).ToList();
            // Type id and context are assigned before IsValidTypeFor is called, so the check sees
            // connections already bound to this type and this structure.
            foreach (Connection connection in connections) {
                connection.ConnectionTypeId = type.Id;
                connection.Context = structure;
            }
            // Filter out incompatible connections
            connections = connections.Where(c => type.IsValidTypeFor(c, true)).ToList();
            AddConnections(structure, connections);
            // Regenerate runs after linking so the structure reflects the new connections.
            structure.Regenerate();
        }

        /// <summary>
        /// Same pipeline as ConnectMembers, but it searches every member of the structure and
        /// passes false rather than true to IsValidTypeFor.
        /// </summary>
        public static void CreateAndAddValidConnectionsOfType(this Structure structure, IConnectionType type, double distanceTolerance, double angularTolerance)
        {
            if (!structure.ConnectionTypes.Contains(type)) {
                structure.ConnectionTypeIds.Add(type.Id);
            }
            // Create new connections
            List<Connection> connections = new ConnectionGenerator([type], structure.MemberTypes) { DistanceTolerance = distanceTolerance, AngularTolerance = angularTolerance}
                .GenerateConnections(structure.Members);
            // Convert existing connections to sets of member IDs for comparison
            IEnumerable<HashSet<Guid>> existingSets = structure.Connections.Select(c => new HashSet<Guid>(c.MemberIds));
            // Filter out duplicate connections
            connections = connections.Where(c => !HashSetInCollection(existingSets, new HashSet<Guid>(c.MemberIds))).ToList(); 
            foreach (Connection connection in connections) {
                connection.ConnectionTypeId = type.Id;
                connection.Context = structure;
            }
            // Filter out incompatible connections
            connections = connections.Where(c => type.IsValidTypeFor(c, false)).ToList();
            AddConnections(structure, connections);
            structure.Regenerate();
        }
        /// <summary>
        /// Returns true when any set in the collection holds exactly the same elements as checkSet,
        /// regardless of order.
        /// </summary>
        private static bool HashSetInCollection<T>(IEnumerable<HashSet<T>> sets, HashSet<T> checkSet)
        {
            foreach (var set in sets) {
                if (HashSetContentsEqual(set, checkSet)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Two null sets compare equal, and one null set never equals a non-null one. Otherwise the
        /// sets are equal when their counts match and every item of set1 is in set2, because hash
        /// sets hold no duplicates.
        /// </summary>
        private static bool HashSetContentsEqual<T>(HashSet<T> set1, HashSet<T> set2)
        {
            if (set1 is null || set2 is null) {
                return set1 == set2;
            }
            if (set1.Count != set2.Count) {
                return false;
            }
            foreach (var item in set1) {
                if (!set2.Contains(item)) {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Each condition runs against a fresh duplicate of the input, so the input is never
        /// pruned. Each condition also sees the full original member set rather than what earlier
        /// extractions left behind. The boolean returned by ExtractMembers is ignored here.
        /// </summary>
        public static List<Structure> ExtractStructures(Structure structure, IEnumerable<ICondition<Member>> conditions)
        {
            List<Structure> extractedStructures = new List<Structure>();
            foreach (ICondition<Member> condition in conditions) {
                Structure tempStructure = structure.Duplicate();
                ExtractMembers(tempStructure, tempStructure.Members.Where(condition.Check).Select(m => m.Id), out Structure extractedStructure);
                extractedStructures.Add(extractedStructure);
            }
            return extractedStructures;
        }

        /// <summary>
        /// Resolves the members, then splits their connections and assemblies into two groups:
        /// those wholly inside the extraction and those that cross its boundary. Duplicates are
        /// trimmed to fit the new structure before it is built and regenerated. If regeneration
        /// fails, it returns false and leaves the source untouched. Otherwise the extracted and
        /// crossing parts are removed from the source.
        /// </summary>
        public static bool ExtractMembers(this Structure structure, IEnumerable<Guid> extractMemberIds, out Structure extractedStructure)
        {
            List<Member> extractMembers = GetExtractMembers(structure, extractMemberIds);
            GetExtractAndRemoveConnections(structure, extractMembers, out var extractConnections, out var removeConnections);
            GetExtractAndSpanAssemblies(structure, extractMembers, out var extractAssemblies, out var spanAssemblies);
            List<Member> prepExtractMembers = PrepareExtractMembers(extractMembers, extractConnections).ToList();
            List<Connection> prepExtractConnections = extractConnections.Select(c => c.Duplicate()).ToList();
            IEnumerable<Assemblies.IAssembly> prepExtractAssemblies = PrepareExtractAssemblies(extractAssemblies, spanAssemblies, prepExtractMembers);
            // Type ids are collected from what was actually extracted, so the new structure does
            // not carry unused types.
            HashSet<Guid> prepMemberTypeIds = new HashSet<Guid>(prepExtractMembers.Select(m => m.MemberTypeId));
            HashSet<Guid> prepConnectionTypeIds = new HashSet<Guid>(prepExtractConnections.Select(c => c.ConnectionTypeId));
            extractedStructure = new Structure(prepExtractMembers, prepMemberTypeIds, prepConnectionTypeIds, prepExtractConnections)
            { Assemblies = new Table<Assemblies.IAssembly>(prepExtractAssemblies), Name = structure.Name };
            foreach (Assemblies.IAssembly assembly in extractedStructure.Assemblies) {
                assembly.Parent = extractedStructure;
            }
            if (!extractedStructure.Regenerate()) { return false; }
            return UpdateExistingStructure(structure, prepExtractMembers, prepExtractConnections, removeConnections, prepExtractAssemblies);
        }

        /// <summary>
        /// Throws an ArgumentException on the first id that is not in the structure, before any
        /// copying starts.
        /// </summary>
        private static List<Member> GetExtractMembers(Structure structure, IEnumerable<Guid> extractMemberIds)
        {
            List<Member> extractMembers = new List<Member>();
            foreach (Guid memberId in extractMemberIds) {
                if (!structure.Members.TryGet(memberId, out Member member)) {
                    throw new ArgumentException("Member of given ID does not exist in structure");
                }
                extractMembers.Add(member);
            }
            return extractMembers;
        }

        /// <summary>
        /// A connection whose members are all in the extraction is moved with it. Any other
        /// connection is listed for removal. For example, extracting {A,B} moves A–B and removes
        /// A–C from the source without copying it.
        /// </summary>
        private static void GetExtractAndRemoveConnections(Structure structure, List<Member> extractMembers, out List<Connection> extractConnections, out List<Connection> removeConnections)
        {
            IEnumerable<Guid> connectionIds = extractMembers.SelectMany(m => m.ConnectionIds).Distinct();
            HashSet<Guid> extractMemberIds = new HashSet<Guid>(extractMembers.Select(m => m.Id));
            extractConnections = new List<Connection>();
            removeConnections = new List<Connection>();
            foreach (Guid connectionId in connectionIds) {
                Connection connection = structure.Connections[connectionId];
                bool hasExternalMember = false;
                foreach (var id in connection.MemberIds) {
                    if (!extractMemberIds.Contains(id)) {
                        hasExternalMember = true;
                        break;
                    }
                }
                if (hasExternalMember) {
                    removeConnections.Add(connection);
                } else {
                    extractConnections.Add(connection);
                }
            }
        }

        /// <summary>
        /// An assembly whose members are all being extracted is moved. One that is only partly
        /// covered is treated as spanning. For example, extracting A and B from an assembly {A,B,C}
        /// gives 2 ≠ 3, so that assembly spans.
        /// </summary>
        private static void GetExtractAndSpanAssemblies(Structure structure, List<Member> extractMembers, out List<Assemblies.IAssembly> extractAssemblies, out List<Assemblies.IAssembly> spanAssemblies)
        {
            extractAssemblies = new List<Assemblies.IAssembly>();
            spanAssemblies = new List<Assemblies.IAssembly>();
            foreach (Assemblies.IAssembly assembly in extractMembers.Select(m => m.Assembly).Distinct())
            {
                var assemblyItems = extractMembers.Where(m => assembly.MemberIds.Contains(m.Id));
                if (assemblyItems.Any()) {
                    if (assemblyItems.Count() == assembly.MemberIds.Count) {
                        extractAssemblies.Add(assembly);
                    } else {
                        spanAssemblies.Add(assembly);
                    }
                }
            }
        }

        /// <summary>
        /// Works on duplicates and keeps only the ids of internal connections, so no extracted
        /// member points at a connection left behind.
        /// </summary>
        private static IEnumerable<Member> PrepareExtractMembers(IEnumerable<Member> extractMembers, IEnumerable<Connection> extractConnections)
        {
            List<Member> prepMembers = extractMembers.Select(m => m.Duplicate()).ToList();
            HashSet<Guid> prepConnectionIds = new HashSet<Guid>(extractConnections.Select(c => c.Id));
            foreach (Member member in prepMembers) {          
                member.ConnectionIds = new HashSet<Guid>(member.ConnectionIds.Intersect(prepConnectionIds));
            }
            return prepMembers;
        }

        /// <summary>
        /// Spanning assemblies are copied under a fresh Guid, and the copied members' AssemblyId is
        /// remapped to it. The original assembly stays in the source with its remaining members.
        /// Every prepared assembly is then trimmed to the extracted member ids.
        /// </summary>
        private static IEnumerable<Assemblies.IAssembly> PrepareExtractAssemblies(IEnumerable<Assemblies.IAssembly> extractAssemblies, IEnumerable<Assemblies.IAssembly> spanAssemblies, IEnumerable<Member> extractMembers)
        {
            List<Assemblies.IAssembly> prepAssemblies = new List<Assemblies.IAssembly>();
            prepAssemblies.AddRange(extractAssemblies.Select(a => a.Duplicate()));
            Dictionary<Guid, Guid> prepAssemblyIdsMap = new Dictionary<Guid, Guid> { };
            List<Assemblies.IAssembly> spanAssembliesDuplicate = spanAssemblies.Select(a => a.Duplicate()).ToList();
            foreach (Assemblies.IAssembly assembly in spanAssembliesDuplicate) {
                var id = Guid.NewGuid();
                prepAssemblyIdsMap.Add(assembly.Id, id);
                assembly.Id = id;
            }
            foreach (Member member in extractMembers) {
                // This mutates the same prepared member instances that ExtractMembers later passes
                // to the new Structure.
                if (prepAssemblyIdsMap.ContainsKey(member.AssemblyId)) {
                    member.AssemblyId = prepAssemblyIdsMap[member.AssemblyId];
                }
            }
            prepAssemblies.AddRange(spanAssembliesDuplicate);
            HashSet<Guid> prepMemberIds = new HashSet<Guid>(extractMembers.Select(m => m.Id));
            foreach (Assemblies.IAssembly assembly in prepAssemblies) {
                assembly.MemberIds = assembly.MemberIds.Where(prepMemberIds.Contains).ToList();
            }
            return prepAssemblies;
        }

        /// <summary>
        /// Removes the extracted members and both the internal and the crossing connections. It
        /// prunes dangling connection ids from the remaining members, drops the handed-over
        /// assemblies, and trims the surviving assemblies to members still present. It returns the
        /// result of Regenerate.
        /// </summary>
        private static bool UpdateExistingStructure(
            Structure structure,
            IEnumerable<Member> extractedMembers,
            IEnumerable<Connection> extractedConnections,
            IEnumerable<Connection> removeConnections,
            IEnumerable<Assemblies.IAssembly> extractedAssemblies)
        {
            foreach (Member member in extractedMembers) {
                structure.Members.Remove(member);
            }
            foreach (Connection connection in extractedConnections.Concat(removeConnections)) {
                structure.Connections.Remove(connection);
            }
            foreach (Member member in structure.Members) {
                member.ConnectionIds = new HashSet<Guid>(member.ConnectionIds.Where(id => structure.Connections.Contains(id)));
            }
            foreach (Assemblies.IAssembly assembly in extractedAssemblies) {
                structure.Assemblies.Remove(assembly);
            }
            foreach (Assemblies.IAssembly assembly in structure.Assemblies) {
                assembly.MemberIds = assembly.MemberIds.Where(structure.Members.Contains).ToList();
            }
            return structure.Regenerate();
        }

        /// <summary>
        /// Validates the whole set first, so a failure leaves the structure unchanged. A null
        /// argument counts as no assemblies, in which case every member is re-placed through
        /// AddMembersToAssemblies. Otherwise existing assignments are cleared and the given
        /// assemblies are installed.
        /// </summary>
        public static void RegenerateAssemblies(this Structure structure, IEnumerable<Assemblies.IAssembly> assemblies)
        {
            if (assemblies is null) {
                assemblies = Array.Empty<Assemblies.IAssembly>();
            }
            HashSet<Guid> claimedMemberIds = new HashSet<Guid>();
            foreach (var assembly in assemblies)
            {
                foreach (Guid memberId in assembly.MemberIds) {
                    if (!structure.Members.Contains(memberId)) {
                        throw new ArgumentException("Attempted to add assembly to structure that references a member ID that does not exist in the structure");
                    }
                    // Each member may belong to at least one assembly at most. A member listed by
                    // two assemblies throws before anything is cleared.
                    if (claimedMemberIds.Contains(memberId)) {
                        throw new ArgumentException("Attempted to add multiple assemblies to structure that reference the same member ID");
                    }
                    claimedMemberIds.Add(memberId);
                }
            }
            structure.Assemblies.Clear();
            // Every AssemblyId is reset so that members left out of the new assemblies become
            // identifiable by Guid.Empty.
            foreach (Member member in structure.Members) {
                member.AssemblyId = Guid.Empty;
            }
            foreach (Assemblies.IAssembly assembly in assemblies) {
                structure.Assemblies.Add(assembly);
                assembly.Parent = structure;
                foreach (Guid memberId in assembly.MemberIds) {
                    structure.Members[memberId].AssemblyId = assembly.Id;
                }
            }
            var unassignedMembers = structure.Members.Where(m => m.AssemblyId == Guid.Empty);
            AddMembersToAssemblies(structure, unassignedMembers);
        }

        public static void ReplaceMember(this Structure structure, Member newMember) => ReplaceMembers(structure, [newMember]);

        /// <summary>
        /// Each new member must share an id with an existing member, or the indexer fails. New
        /// connections are generated for the replacements. Where an old connection joined the same
        /// pair of members, its type and InvertPriority are carried over to the new one.
        /// </summary>
        public static void ReplaceMembers(this Structure structure, IEnumerable<Member> newMembers)
        {
            // Materialized so that later passes see the same instances whose Context and
            // ConnectionIds were changed.
            newMembers = newMembers.ToList();
            List<Member> oldMembersToReplace = newMembers.Select(newMember => structure.Members[newMember.Id]).ToList();
            List<Member> otherMembers = structure.Members.Except(oldMembersToReplace).ToList();
            // Old connections are captured before anything is cleared, because they supply the
            // type and priority to carry over.
            Dictionary<Guid, List<Connection>> memberConnections = oldMembersToReplace.ToDictionary(m => m.Id, m => m.Connections);
            foreach (var newMember in newMembers) {
                newMember.Context = structure;
                newMember.ConnectionIds.Clear();
            }
            ConnectionGenerator connectionGenerator = new ConnectionGenerator(structure.ConnectionTypes, structure.MemberTypes);
            HashSet<Guid> visitedMemberIds = new HashSet<Guid>();
            List<Connection> connections = new List<Connection>();
            foreach (Member newMember in newMembers) {
                // Keyed by the first member id other than the new member. Two old connections to
                // the same partner make ToDictionary throw, and a connection with no other member
                // makes First throw.
                Dictionary<Guid, Connection> oldConnections = memberConnections[newMember.Id].ToDictionary(c => c.MemberIds.First(id => id != newMember.Id), c => c);
                // Replacements already handled are excluded, so a pair of new members produces its
                // connection only once, from whichever member comes first.
                IEnumerable<Member> currentMembers = otherMembers.Concat(newMembers).Where(m => m.Id != newMember.Id && !visitedMemberIds.Contains(m.Id));
                List<Connection> newConnections = connectionGenerator.GenerateConnections(newMember, currentMembers);
                foreach (Connection connection in newConnections) {
                    Guid connectedMemberId = connection.MemberIds.First(id => id != newMember.Id);
                    if (oldConnections.TryGetValue(connectedMemberId, out var oldConnection)) {
                        connection.ConnectionTypeId = oldConnection.ConnectionTypeId;
                        connection.InvertPriority = oldConnection.InvertPriority;
                    }
                }
                connections.AddRange(newConnections);
                visitedMemberIds.Add(newMember.Id);
            }
            // Distinct matters because a connection between two replaced members appears in both
            // of their lists, and a second RemoveConnection on it would throw. Removal happens
            // before replacement so it edits the old members' ConnectionIds.
            foreach (Connection connection in memberConnections.SelectMany(kvp => kvp.Value).Distinct().ToList()) {
                RemoveConnection(structure, connection.Id);
            }
            foreach (Member newMember in newMembers) {
                structure.Members.Replace(newMember);
                newMember.SwitchContext(structure);
            }
            AddConnections(structure, connections);
        }
    }
}
