/*
 * Produces a duplicate of a structure in which the structure, each member, each connection and
 * each assembly carry newly generated Guids. Execute gives the copy its new id first, so the
 * member and connection passes can stamp it as their StructureId. It then re-keys members,
 * connections and assemblies in turn, and each pass updates the references that other parts hold
 * to the old id.
 */
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Structures.Utilities {
    public static class CopyWithNewIds {
        public static Structure Execute(Structure structure) {
            Structure copyStructure = structure.Duplicate();

            copyStructure.Id = Guid.NewGuid();
            ChangeMemberIds(copyStructure);
            ChangeConnectionIds(copyStructure);
            ChangeAssemblyIds(copyStructure);

            return copyStructure;
        }

        private static void ChangeMemberIds(Structure structure) {
            // Iterates a snapshot because each member is removed and re-added under its new id in
            // the same table.
            foreach (Member member in structure.Members.ToList()) {
                Guid oldId = member.Id;
                Guid newId = Guid.NewGuid();

                member.Assembly.MemberIds.Remove(oldId);
                member.Assembly.MemberIds.Add(newId);

                foreach (Connection connection in member.Connections) {
                    // Moves the connection's per-member data and its member id entry from the old
                    // member id to the new one.
                    var memberData = connection.MemberData[oldId];
                    connection.MemberData.Remove(oldId);
                    connection.MemberData.Add(newId, memberData);

                    connection.MemberIds.Remove(oldId);
                    connection.MemberIds.Add(newId);
                }

                member.Id = newId;
                member.StructureId = structure.Id;

                structure.Members.Remove(oldId);
                structure.Members.Add(member);
            }
        }

        private static void ChangeConnectionIds(Structure structure) {
            // Snapshot again; members swap the connection's old id for the new one before the
            // connection itself is re-keyed.
            foreach (Connection connection in structure.Connections.ToList()) {
                Guid oldId = connection.Id;
                Guid newId = Guid.NewGuid();

                foreach (Member member in connection.Members) {
                    member.ConnectionIds.Remove(oldId);
                    member.ConnectionIds.Add(newId);
                }

                connection.Id = newId;
                connection.StructureId = structure.Id;
                structure.Connections.Remove(oldId);
                structure.Connections.Add(connection);
            }
        }

        private static void ChangeAssemblyIds(Structure structure) {
            foreach (IAssembly assembly in structure.Assemblies.ToList()) {
                Guid oldId = assembly.Id;
                Guid newId = Guid.NewGuid();

                // Members refer to their assembly by id, so each is pointed at the new assembly
                // id.
                foreach (Member member in assembly.GetMembers()) {
                    member.AssemblyId = newId;
                }

                assembly.Id = newId;
                structure.Assemblies.Remove(oldId);
                structure.Assemblies.Add(assembly);
            }
        }
    }
}
