using RenraNex.Assemblies;
using RenraNex.Conditions.Members;
using RenraNex.Members;
using RenraNex.Members.Helpers;

using STUDIO.Core.Changes;
using STUDIO.Core.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Assemblies.Helpers
{
  /// <summary>
  /// Flips members that lie roughly along Direction so that all of them point the same way along
  /// it.
  /// </summary>
  public class AlignMembers(Vector3d direction, double angleTolerance) : Change<IPlanarAssembly>
  {
    #region External Properties
    /// <summary>
    /// Direction of the assembly. This will be the axis along which the assembly is assumed to stretch.
    /// For instance, members in a frame building are generally assumed to be roughly axis aligned with 
    /// the direction used to layup the member.
    /// </summary>
    public Vector3d Direction { get; set; } = direction;
    /// <summary>
    /// Angle tolerance to use when aligning members.
    /// </summary>
    public double AngleTolerance { get; set; } = angleTolerance;
    #endregion


    #region Methods
    /// <summary>
    /// Apply the assembly direciton based alignment logic to the assembly's members.
    /// </summary>
    /// <param name="value"></param>
    public override void Apply(IPlanarAssembly value)
    {
      // Alignment condition
      IsAlignedWithAssemblyDirection condition = new(Direction, true)
      {
        AngleRange = Domain.Centered(AngleTolerance * 2)
      };

      // Members that pass the alignment condition
      IEnumerable<Member> members = value.GetMembers().Where(condition.Check);
      foreach (Member member in members)
      {
        // If the member's direction is opposite the assembly direction, reverse it.
        if (member.Axis.DirectionAtParameter(0)
          .Normalized().Dot(Direction) < 0)
        {
          ReverseAxis.Execute(member);
        }
      }
    }
    #endregion
  }
}
