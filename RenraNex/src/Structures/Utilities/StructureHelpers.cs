/*
 * Merges several structures into one, and moves chosen members out of a structure into a new one.
 * Extraction first classifies the source's connections and assemblies against the chosen members,
 * then builds duplicates for the new structure and regenerates it. Only after that does it prune
 * the source and regenerate that too, and the bool result reports whether both regenerations
 * succeeded. Connections that link a chosen member to one outside the set are kept on neither
 * side, while assemblies split by the set stay in the source and are copied, under a new id, into
 * the extracted structure.
 */
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Conditions;
using STUDIO.Core.DataStructures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures.Utilities {
    public static class StructureHelpers {
        /// <summary>
        /// Duplicates every part of each input and keeps type ids without repeats; part ids are
        /// left as they were in the inputs.
        /// </summary>
        public static Structure CombineStructures(IEnumerable<Structure> structures, string newName = "") {
            IEnumerable<Member> combinedMembers = structures.SelectMany(s => s.Members.Select(m => m.Duplicate()));
            IEnumerable<Connection> combinedConnections = structures.SelectMany(s => s.Connections.Select(c => c.Duplicate()));
            IEnumerable<IAssembly> combinedAssemblies = structures.SelectMany(s => s.Assemblies.Select(a => a.Duplicate()));

            IEnumerable<Guid> combinedMemberTypes = structures.SelectMany(s => s.MemberTypeIds).Distinct();
            IEnumerable<Guid> combinedConnectionTypes = structures.SelectMany(s => s.ConnectionTypeIds).Distinct();

            // An empty name falls back to the first input's name; with an empty name and no
            // inputs, First throws InvalidOperationException.
            newName = newName == string.Empty
                ? structures.First().Name
                : newName;

            Structure combinedStructure = new Structure(combinedMembers, combinedMemberTypes, combinedConnectionTypes, combinedConnections) {  
                Name = newName,
                Assemblies = new Table<IAssembly>(combinedAssemblies)
            };

            // Points each duplicated assembly at the combined structure as its parent.
            foreach (IAssembly assembly in combinedStructure.Assemblies) {
                assembly.Parent = combinedStructure;
            }

            return combinedStructure;
        }

        /// <summary>
        /// Each condition is applied to its own duplicate of the source, so the source is left
        /// unchanged and one member can land in several results; two conditions give two
        /// structures, in condition order.
        /// </summary>
        public static List<Structure> ExtractStructures(Structure structure, IEnumerable<ICondition<Member>> conditions) {
            List<Structure> extractedStructures = new List<Structure>();

            foreach (ICondition<Member> condition in conditions) {
                Structure tempStructure = structure.Duplicate();
                ExtractMembers(tempStructure, tempStructure.Members.Where(condition.Check).Select(m => m.Id), out Structure extractedStructure);
                extractedStructures.Add(extractedStructure);
            }

            return extractedStructures;
        }

        /// <summary>
        /// Extension that moves the given members out of this structure. The source's own tables
        /// are not touched until UpdateExistingStructure runs, so a false return from regenerating
        /// the extracted structure leaves them as they were.
        /// </summary>
        public static bool ExtractMembers(this Structure structure, IEnumerable<Guid> extractMemberIds, out Structure extractedStructure) {
            List<Member> extractMembers = GetExtractMembers(structure, extractMemberIds);

            GetExtractAndRemoveConnections(structure, extractMembers,
                out List<Connection> extractConnections,
                out List<Connection> removeConnections);
            GetExtractAndSpanAssemblies(structure, extractMembers,
                out List<IAssembly> extractAssemblies,
                out List<IAssembly> spanAssemblies);

            List<Member> extractedMembers = PrepareExtractMembers(extractMembers, extractConnections).ToList();
            List<Connection> extractedConnections = extractConnections.Select(c => c.Duplicate()).ToList();
            IEnumerable<IAssembly> preparedAssemblies = PrepareExtractAssemblies(extractAssemblies, spanAssemblies, extractedMembers);
            
            // Type ids come from the extracted parts only, so the new structure lists just the
            // types it uses.
            HashSet<Guid> memberTypeIds = new HashSet<Guid>(extractedMembers.Select(m => m.MemberTypeId));
            HashSet<Guid> connectionTypeIds = new HashSet<Guid>(extractedConnections.Select(c => c.ConnectionTypeId));

            extractedStructure = new Structure(extractedMembers, memberTypeIds, connectionTypeIds, extractedConnections) { 
                Assemblies = new Table<IAssembly>(preparedAssemblies),
                Name = structure.Name
            };

            foreach (IAssembly assembly in extractedStructure.Assemblies) {
                assembly.Parent = extractedStructure;
            }
            
            if (!extractedStructure.Regenerate()) {
                return false;
            }

            return UpdateExistingStructure(structure, extractedMembers, extractedConnections, removeConnections, preparedAssemblies);
        }

        #region Extract Sub Structure Methods
        /// <summary>
        /// Resolves each id in the source; an id the source lacks raises ArgumentException before
        /// anything is changed.
        /// </summary>
        private static List<Member> GetExtractMembers(Structure structure, IEnumerable<Guid> extractMemberIds) {
            List<Member> extractMembers = new List<Member>();
            foreach (Guid extractMemberId in extractMemberIds) {
                if (!structure.Members.TryGet(extractMemberId, out Member extractMember)) {
                    throw new ArgumentException("Member of given ID does not exist in structure"); 
                }

                extractMembers.Add(extractMember);
            }
            
            return extractMembers;
        }

        /// <summary>
        /// Splits the chosen members' connections by whether every member of the connection is also
        /// chosen. Example: a connection joining A and B goes to extractConnections when both are
        /// chosen, and to removeConnections when only A is.
        /// </summary>
        private static void GetExtractAndRemoveConnections(Structure structure, List<Member> extractMembers, out List<Connection> extractConnections, out List<Connection> removeConnections) {
            IEnumerable<Guid> extractConnectionIds = extractMembers.SelectMany(m => m.ConnectionIds).Distinct();
            HashSet<Guid> extractMemberIds = new HashSet<Guid>(extractMembers.Select(m => m.Id));

            extractConnections = new List<Connection>();
            removeConnections = new List<Connection>();
            foreach (Guid extractConnectionId in extractConnectionIds) {
                Connection extractConnection = structure.Connections[extractConnectionId];
                
                bool extractConnectionHasDataFromCurrentStructure = false;
                foreach (Guid connectionMemberId in extractConnection.MemberIds) {
                    if (!extractMemberIds.Contains(connectionMemberId)) {
                        extractConnectionHasDataFromCurrentStructure = true;
                        break;
                    }
                }

                if (extractConnectionHasDataFromCurrentStructure) {
                    removeConnections.Add(extractConnection);
                } else {
                    extractConnections.Add(extractConnection);
                }
            }
        }

        /// <summary>
        /// Sorts the chosen members' assemblies by how many of their members are chosen. Example:
        /// an assembly listing three members with all three chosen is extracted whole; with two
        /// chosen, it spans both structures.
        /// </summary>
        private static void GetExtractAndSpanAssemblies(Structure structure, List<Member> extractMembers, out List<IAssembly> extractAssemblies, out List<IAssembly> spanAssemblies) {
            extractAssemblies = new List<IAssembly>();
            spanAssemblies = new List<IAssembly>();
            foreach (IAssembly assembly in extractMembers.Select(m => m.Assembly).Distinct()) {
                IEnumerable<Member> assemblyMembers = extractMembers.Where(m => assembly.MemberIds.Contains(m.Id));

                // Skips an assembly whose member list names none of the chosen members, even
                // though one of them returned it as its assembly.
                if (!assemblyMembers.Any()) {
                    continue;
                }

                if (assemblyMembers.Count() == assembly.MemberIds.Count) {
                    extractAssemblies.Add(assembly);
                } else {
                    spanAssemblies.Add(assembly);
                }
            }
        }

        /// <summary>
        /// Works on duplicates and trims each one's connection ids to the fully extracted
        /// connections, so boundary connections disappear from the extracted members.
        /// </summary>
        private static IEnumerable<Member> PrepareExtractMembers(IEnumerable<Member> extractMembers, IEnumerable<Connection> extractConnections) {
            List<Member> tempExtractMembers = extractMembers.Select(m => m.Duplicate()).ToList();

            HashSet<Guid> extractConnectionIds = new HashSet<Guid>(extractConnections.Select(c => c.Id));
            foreach (Member member in tempExtractMembers) {
                member.ConnectionIds = new HashSet<Guid>(member.ConnectionIds.Intersect(extractConnectionIds));
            }

            return tempExtractMembers;
        }

        /// <summary>
        /// Whole assemblies are copied with their ids; spanning ones are copied under new ids so
        /// the original can stay in the source.
        /// </summary>
        private static IEnumerable<IAssembly> PrepareExtractAssemblies(IEnumerable<IAssembly> extractAssemblies, IEnumerable<IAssembly> spanAssemblies, IEnumerable<Member> extractMembers) {
            List<IAssembly> preparedAssemblies = new List<IAssembly>();

            preparedAssemblies.AddRange(extractAssemblies.Select(a => a.Duplicate()));
            Dictionary<Guid, Guid> spanIdChanges = new Dictionary<Guid, Guid>();

            List<IAssembly> tempSpanAssemblies = spanAssemblies.Select(a => a.Duplicate()).ToList();
            foreach (IAssembly spanAssembly in tempSpanAssemblies) {
                Guid newId = Guid.NewGuid();
                spanIdChanges.Add(spanAssembly.Id, newId);
                spanAssembly.Id = newId;
            }

            // Repoints the duplicated members from a spanning assembly's old id to its copy's new
            // id.
            foreach (Member extractMember in extractMembers) {
                if (spanIdChanges.ContainsKey(extractMember.AssemblyId)) {
                    extractMember.AssemblyId = spanIdChanges[extractMember.AssemblyId];
                }
            }
            preparedAssemblies.AddRange(tempSpanAssemblies);

            // Trims every prepared assembly to the extracted members. Example: a spanning assembly
            // listing A, B and C, with A and B extracted, becomes a copy listing A and B, while
            // the original is later trimmed to C.
            HashSet<Guid> memberIds = new HashSet<Guid>(extractMembers.Select(m => m.Id));
            foreach (IAssembly preparedAssembly in preparedAssemblies) {
                preparedAssembly.MemberIds = preparedAssembly.MemberIds.Where(memberIds.Contains).ToList();
            }

            return preparedAssemblies;
        }
        
        private static bool UpdateExistingStructure(Structure structure, IEnumerable<Member> extractedMembers, IEnumerable<Connection> extractedConnections, IEnumerable<Connection> removeConnections, IEnumerable<IAssembly> extractedAssemblies) {
            // The duplicates passed here carry the same ids as the source's originals.
            foreach (Member extractMember in extractedMembers) {
                structure.Members.Remove(extractMember);
            }

            // Both fully extracted and boundary connections leave the source.
            foreach (Connection connectionToRemove in extractedConnections.Concat(removeConnections)) {
                structure.Connections.Remove(connectionToRemove);
            }

            // Remaining members drop ids of connections no longer in the source, which covers the
            // connections they shared with extracted members.
            foreach (Member member in structure.Members) {
                member.ConnectionIds = new HashSet<Guid>(member.ConnectionIds.Where(id => structure.Connections.Contains(id)));
            }

            foreach (IAssembly assemblyToRemove in extractedAssemblies) {
                structure.Assemblies.Remove(assemblyToRemove);
            }

            // Remaining assemblies keep only ids of members still in the source, which trims a
            // spanning assembly to its unextracted members.
            foreach (IAssembly assembly in structure.Assemblies) {
                assembly.MemberIds = assembly.MemberIds.Where(structure.Members.Contains).ToList();
            }

            return structure.Regenerate();
        }
        #endregion
    }
}
