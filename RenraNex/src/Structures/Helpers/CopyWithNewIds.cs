using System.Linq;
using RenraNex.Assemblies;
using RenraNex.Model;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Structures.Helpers;

/// <summary>
/// Copies a structure, changing id's of components.  Relationships between components are maintained.
/// </summary>
public static class CopyWithNewIds
{
    /// <summary>
    /// Copies a structure, using new id's.  Relationships between components are maintained.
    /// </summary>
    /// <param name="structure">Structure to copy.</param>
    /// <returns>Copied structure with new id's.</returns>
    public static Structure Execute(Structure structure)
    {
        // The duplicate still carries the source's ids, so every id below is replaced here to keep
        // it from clashing with the original.
        var result = structure.DuplicateStructure();
        result.Id = System.Guid.NewGuid();

        // Members go first, while connection and assembly ids are still the old ones that the
        // member and connection tables look up.
        ChangeMemberIds(result);
        ChangeConnectionIds(result);
        ChangeAssemblyIds(result);

        return result;
    }

    private static void ChangeMemberIds(Structure structure)
    {
        // ToList takes a snapshot because the loop removes and re-adds entries in the same table.
        foreach (var member in structure.Members.ToList())
        {
            var originalId = member.Id;
            var newId = System.Guid.NewGuid();

            // Replace the member id.
            member.Assembly.MemberIds.Remove(originalId);
            // The old id has to be removed before the new one is added, or the assembly would list
            // the member twice.
            member.Assembly.MemberIds.Add(newId);

            foreach (var connection in member.Connections)
            {
                // Change connection data.
                var connectionData = connection.MemberData[originalId];
                // Re-keys the per-member connection data under the new id. A connection with no
                // entry for the old id throws here.
                connection.MemberData.Remove(originalId);
                connection.MemberData.Add(newId, connectionData);

                // Change connection member id.
                connection.MemberIds.Remove(originalId);
                connection.MemberIds.Add(newId);
            }

            // Change the member's id.
            member.Id = newId;
            // The duplicate may still point at the source structure, so the member is re-pointed
            // at the new structure id.
            member.StructureId = structure.Id;
            // The table is keyed by id, so the member is removed under its old key and added back
            // under the new one.
            structure.Members.Remove(originalId);
            structure.Members.Add(member);
        }
    }

    private static void ChangeConnectionIds(Structure structure)
    {
        // Snapshot, since connections are removed and re-added inside the loop.
        foreach (var connection in structure.Connections.ToList())
        {
            var originalId = connection.Id;
            var newId = System.Guid.NewGuid();

            // Each member's back-reference is swapped so that member and connection still refer to
            // each other.
            foreach (var member in connection.Members)
            {
                // Replace connection id's.
                member.ConnectionIds.Remove(originalId);
                member.ConnectionIds.Add(newId);
            }

            // Change the connection's id.
            connection.Id = newId;
            connection.StructureId = structure.Id;
            structure.Connections.Remove(originalId);
            structure.Connections.Add(connection);
        }
    }

    private static void ChangeAssemblyIds(Structure structure)
    {
        // Snapshot, since assemblies are re-keyed inside the loop.
        foreach (var assembly in structure.Assemblies.ToList())
        {
            var id = assembly.Id;
            var newId = System.Guid.NewGuid();

            // Change Assembly id in each member
            foreach (var member in assembly.GetMembers())
            {
                // This runs before the assembly's own id changes, so the members and their
                // assembly stay matched.
                member.AssemblyId = newId;
            }

            // Change the assembly's id.
            assembly.Id = newId;
            structure.Assemblies.Remove(id);
            structure.Assemblies.Add(assembly);
        }
    }
}
