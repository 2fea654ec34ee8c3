using RenraNex.Assemblies;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using RenraNex.Members.Helpers;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.NameGenerators;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Assemblies.Helpers
{
  /// <summary>
  /// Orients the members of each planar assembly to the plane axes and numbers them in reading
  /// order.
  /// </summary>
  public class MemberBestPracticizer(bool includePrefix) : Change<IPlanarAssembly>, IChange<Structure>
  {
    #region External Properties
    public bool IncludePrefix { get; set; } = includePrefix;
    public double VerticalCutoff { get; set; } = 0.5;
    #endregion

    #region Methods
    /// <summary>
    /// After naming, a structure's member list is sorted by name.
    /// </summary>
    public new void Apply(Structure structure)
    {
      foreach (IPlanarAssembly assembly in structure.Assemblies.OfType<IPlanarAssembly>())
      {
        Apply(assembly);
      }

      // Order to show best practices.
      structure.Members = [.. structure.Members.OrderBy(m => m.Name)];
    }
    public override void Apply(IPlanarAssembly assembly)
    {
      // Get prefix
      string prefix = IncludePrefix ? assembly.Name : string.Empty;

      List<Member> members = assembly.GetMembers();

      // With the default 0.5, members within about 60 degrees of the plane's Y axis count as vertical.
      double horizontalCutOffAngle = VerticalCutoff;
      Apply(members, assembly.Plane, prefix, horizontalCutOffAngle);
      // Set guids.
      assembly.MemberIds = [.. members.OrderBy(m => m.Name).Select(m => m.Id)];
    }
    #endregion
    #region Workers
    /// <summary>
    /// Orients and names the members of a planar assembly.
    /// </summary>
    /// <param name="members"></param>
    /// <param name="plane"></param>
    /// <param name="prefix"></param>
    /// <param name="verticalCutoff">Threshold on the absolute dot product with the plane's Y axis above which a member counts as vertical.</param>
    public static void Apply(IEnumerable<Member> members, Plane plane, string prefix, double verticalCutoff)
    {
      // Get Vertical Members.
      IEnumerable<Member> verticalMemberCandidates = GetMembersInDirection(members, plane, plane.Y, verticalCutoff);

      // Order by proximity to frame origin.
      List<Member> verticalMembers = [..verticalMemberCandidates.OrderBy(m => m,
        new MemberDirectionalComparer(plane.X, plane.Y, 0))];

      // Everything thats not vertical.
      List<Member> horizontalMembers = [.. members.Where(m => !verticalMembers.Contains(m))];

      // Sort out orientations...
      verticalMembers.ForEach(m => AlignMember(m, plane, plane.Y));
      horizontalMembers.ForEach(m => AlignMember(m, plane, plane.X));

      // Reset the member starts.
      verticalMembers = [..verticalMembers.Select(m => m.Context.Members[m.Id])];
      horizontalMembers = [.. horizontalMembers.Select(m => m.Context.Members[m.Id])];

      // Sort vertical members.
      verticalMembers = [..verticalMembers.OrderBy(m => m,
        new MemberDirectionalComparer(plane.X, plane.Y, 0))];

      // Sort the remaining members.
      NameMembers(horizontalMembers.OrderBy(m => m,
        new MemberDirectionalComparer(plane.Y, plane.X, 0)).ToList()
      .Concat(verticalMembers),
        new NumericalNameGenerator(),
        prefix);
    }

    /// <summary>
    /// Names are prefix plus position starting at 1; the generator is reset so that numbering
    /// always restarts.
    /// </summary>
    private static void NameMembers(IEnumerable<Member> members, INameGenerator nameGenerator, string prefix)
    {
      nameGenerator.Reset();
      for (int i = 0; i < members.Count(); i++)
      {
        members.ElementAt(i).Name = prefix + nameGenerator.GetName(i + 1);
      }
    }

    private static void AlignMember(Member member, Plane plane, Vector3d direction)
    {
      // Only the in-plane part of the axis counts, so a member with no length in the plane gives
      // no usable direction.
      if ((plane.Project(member.Axis.End) - plane.Project(member.Axis.Start)).Normalized().Dot(direction.Normalized()) < 0)
      {
        ReverseAxis.Execute(member);
      }
    }

    private static IEnumerable<Member> GetMembersInDirection(IEnumerable<Member> members, Plane plane, Vector3d direction, double threshold)
    {
      List<Member> verticalMembers = [];
      foreach (Member member in members)
      {
        double dotProduct = (plane.Project(member.Axis.End) - plane.Project(member.Axis.Start)).Normalized().Dot(direction.Normalized());
        if (System.Math.Abs(dotProduct) > threshold)
        {
          verticalMembers.Add(member);
        }
      }
      return verticalMembers;
    }
    #endregion
  }
}
