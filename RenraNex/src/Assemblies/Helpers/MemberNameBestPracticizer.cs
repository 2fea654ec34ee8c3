using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.NameGenerators;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using Math = System.Math;

namespace RenraNex.Assemblies.Helpers;


/// <summary>
/// Renames members in frames so that they are sorted in order from original frame modeling logic.
/// </summary>
/// <remarks>
/// Unfortunately the building industry does not follow consistent conventional standards for numbering panel members,
/// so this controller was created to meet common industry logic.  If you look at our list of member names, 
/// they will be different from the original member names.  This is intentional.  This file basically goes through
/// each member and names them per the common construction standard.
/// <para>Makes the following changes to the structure::</para>
///     1. RenraNex.Members.Member.Name
///     2. RenraNex.Members.Member direction (members are reversed to align with the frame plane)
///     3. RenraNex.Assemblies.Assembly.MemberIds
///     4. RenraNex.Structures.Structure.Members
/// </remarks>
public static class MemberNameBestPracticizer
{
    /// <summary>
    /// This is the main controller logic.
    /// </summary>
    /// <param name="structure">Structure to member names within.</param>
    /// <param name="includePrefix"></param>
    /// <param name="verticalCutoff"></param>
    /// <remarks>
    /// Makes the following changes to the structure:
    ///     1. RenraNex.Members.Member.Name
    ///     2. RenraNex.Members.Member direction (members are reversed to align with the frame plane)
    ///     3. RenraNex.Assemblies.Assembly.MemberIds
    ///     4. RenraNex.Structures.Structure.Members
    /// </remarks>
    public static void Apply(Structure structure, bool includePrefix, double verticalCutoff)
    {
        // Cycle through each wall frames inside the structure
        foreach (IAssembly assembly in structure.Assemblies.Where(a => a is Frame))
        {
            // Setup the prefix
            string prefix = string.Empty;
            // The prefix is the frame's name, so names stay unique across frames once the whole
            // structure is sorted by name.
            if (includePrefix)
                prefix = assembly.Name;

            // Rename each of the members in this assembly
            var members = assembly.GetMembers();
            // Members may be reversed and renamed by this call, so they are re-sorted afterwards.
            Apply(members, (assembly as Frame).Plane, prefix, verticalCutoff);

            // Rework the id's to reflect the new naming structure
            members = members.OrderBy(m => m.Name).ToList();
            // The ordering is by string, so with no zero padding "10" comes before "2".
            assembly.MemberIds = members.Select(m => m.Id).ToList();
        }

        // Now that each Frame has been reordered, sort the whole structure
        structure.Members = new Table<Member>(structure.Members.OrderBy(m => m.Name));

        // Regenerte the analytical model since the members have moved
        structure.Regenerate();
    }

    /// <summary>
    /// Names the given members in order by their alignment with the given plane.
    /// </summary>
    /// <param name="members">Members to name.</param>
    /// <param name="plane">Plane to use for the ordering and alignment of members.</param>
    /// <param name="prefix">Prefix to use when setting the name.</param>
    /// <param name="verticalCutoff"></param>
    public static void Apply(IEnumerable<Member> members, Plane plane, string prefix, double verticalCutoff)
    {
        // Gather the vertical members
        var verticalMembers = GetMembersInDirection(members, plane, plane.Y, verticalCutoff)
            .OrderBy(m => m, new MemberDirectionalComparer(plane.X, plane.Y, 0))
            .ToList();

        // Gather the horizontal members
        var horizontalMembers = members.Where(m => verticalMembers.Contains(m) is false).ToList();

        // Order the vertical members by the correct direction and align them.
        // Cycle through each of the vertical members and align them
        verticalMembers.ForEach(m => AlignMember(m, plane, plane.Y));
        // Every member that is not vertical is treated as horizontal, including diagonals at or
        // below the cutoff.
        horizontalMembers.ForEach(m => AlignMember(m, plane, plane.X));

        // Refresh the members from their context so they are up to date
        verticalMembers = verticalMembers.Select(m => m.Context.Members[m.Id]).ToList();
        // Reversing can replace member instances, so each one is fetched again from its context by
        // id.
        horizontalMembers = horizontalMembers.Select(m => m.Context.Members[m.Id]).ToList();

        // Order the vertical members first, the horizontal members are resorted as needed anyway
        verticalMembers = verticalMembers.OrderBy(m => m, new MemberDirectionalComparer(plane.X, plane.Y, 0)).ToList();

        // Set the member names
        NameMembers(
            horizontalMembers
				.OrderBy(m => m, new MemberDirectionalComparer(plane.Y, plane.X, 0))  // Order by right, then up
				.ToList()
				.Concat(verticalMembers),
			new NumericalNameGenerator(),
            prefix);
    }

    /// <summary>
    /// Names members using the given cypher name generator and the given prefix.
    /// </summary>
    /// <param name="members">Members to name.</param>
    /// <param name="nameGenerator">Name generator to use.</param>
    /// <param name="prefix">Name mask to use.</param>
    private static void NameMembers(IEnumerable<Member> members, INameGenerator nameGenerator, string prefix)
    {
        // Reset the name generator
        nameGenerator.Reset();

        // Create the list of names
        for (int i = 0; i < members.Count(); i++)
        {
            // Names start at 1. For example, prefix "W1" with the third member gives "W1" plus
            // GetName(3).
            members.ElementAt(i).Name = prefix + nameGenerator.GetName(i + 1);
        }
    }

    /// <summary>
    /// Aligns the member with them given plane with the direction.
    /// </summary>
    /// <param name="member">Member to nalign.</param>
    /// <param name="plane">Plane to use.</param>
    /// <param name="direction">Direction that the member's axis should be aligned.</param>
    private static void AlignMember(Member member, Plane plane, Vector3d direction)
    {
        // The axis is projected onto the plane, so any out-of-plane tilt does not affect the
        // direction test.
        var dotResult = (plane.Project(member.Axis.End) - plane.Project(member.Axis.Start)).Normalized()
            .Dot(direction.Normalized());
        // A dot result of exactly zero, meaning perpendicular, is left as it is.
        if (dotResult < 0)
            RenraNex.Members.Helpers.Reverse.Execute(member);
    }

    /// <summary>
    /// Gets the members that are more in alignment with the given direction than the threshold.
    /// </summary>
    /// <param name="members">Members to filter.</param>
    /// <param name="plane">Plane the direction is relative to.</param>
    /// <param name="direction">Direction the members should be in.</param>
    /// <param name="threshold">How much alignment should be considered before the member is included.</param>
    /// <returns>Members that are more in alignment with the given direction than the threshold.</returns>
    private static IEnumerable<Member> GetMembersInDirection(IEnumerable<Member> members, Plane plane, Vector3d direction, double threshold)
    {
        // List to store the vertical members
        List<Member> verticalMembers = new List<Member>();

        // Check each member to see if it is more vertical than horizontal
        foreach (Member member in members)
        {
            // The absolute value means a member running against the direction still counts. The
            // threshold is a cosine, so 0.7 accepts members within about 45 degrees.
            var dotResult = Math.Abs((plane.Project(member.Axis.End) - plane.Project(member.Axis.Start)).Normalized().Dot(direction.Normalized()));
            // Members exactly at the threshold are treated as horizontal.
            if (dotResult > threshold)
                verticalMembers.Add(member);
        }

        // Return the list of vertical members
        return verticalMembers;
    }
}
