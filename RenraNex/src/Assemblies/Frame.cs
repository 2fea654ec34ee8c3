/*
 * Frame groups members that lie in one plane and keeps that plane, with each member linked back
 * through its AssemblyId. Every constructor assigns the name "F", a fresh Guid and the next global
 * color, and the member constructor derives the plane from that member's axis. CanAdd tests a
 * member against the plane. AddMember and RemoveMember update both sides of the member link, then
 * move the plane origin to the lower corner of the members' bounding rectangle.
 */
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Assemblies
{
  [Serializable]
  [JsonDerivedType(typeof(Frame), "RenraNex.Assemblies.Frame")]
  public class Frame : PlanarAssembly<Frame>
  {
    // Constructor
    public Frame(Member member)
    {
      Name = "F";
      Id = Guid.NewGuid();
      Color = STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();

      // The member is linked both ways here, so both its id and its AssemblyId refer to this frame
      // before the plane is derived from it.
      MemberIds = new List<Guid> { member.Id };
      member.AssemblyId = Id;
      CreateInitialPlane(member);
    }
    public Frame(Plane plane)
    {
      Name = "F";
      Id = Guid.NewGuid();
      Color = STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();

      MemberIds = new List<Guid>();
      Plane = plane;
    }

    [JsonConstructor]
    public Frame()
    {
      Name = "F";
      Id = Guid.NewGuid();
      Color = STUDIO.Core.Visualization.ColorGenerator.GlobalGenerator.Next();

      MemberIds = new List<Guid>();
    }

    public override Frame Duplicate()
    {
      // Unlike the constructors, the copy keeps this frame's Id, overwriting the fresh Guid. The
      // plane and attributes are duplicated and the id list is copied, but Parent is the same
      // object.
      return new Frame()
      {
        Name = this.Name,
        Id = this.Id,
        Color = this.Color,
        Plane = this.Plane?.Duplicate(),
        MemberIds = this.MemberIds.ToList(),
        Parent = this.Parent,
        Attributes = this.Attributes.Duplicate()
      };
    }
    private void CreateInitialPlane(Member member)
    {
      // The plane origin is the axis start, X follows the axis direction at parameter 0, and the
      // third argument is the axis normal at parameter 0.
      Point3d origin = member.Axis.Start;
      Vector3d xAxis = member.Axis.DirectionAtParameter(0);
      Plane initialPlane = new(origin, xAxis, member.Axis.NormalAt(0));
      Plane = initialPlane;
    }



    public override bool CanAdd(Member member)
    {

      foreach (MemberSegment segment in member.Axis.Segments)
      {
        // Ensure normal is parallel to plane normal.
        if (Math.Abs(Plane.Z.Dot(segment.Normal)) > 0.1)
        {
          // Rejects a segment whose normal has more than 0.1 along the plane Z axis. A normal at
          // right angles to Z gives 0 and passes, while one equal to Z gives 1 and fails.
          return false;
        }

        // Ensure axis lies within plane.
        List<Point3d> points = [
          segment.AnalyticalAxis.Start,
          segment.AnalyticalAxis.End
        ];
        foreach (Point3d point in points)
        {
          Point3d projected = Plane.Project(point);
          // Both ends of each analytical segment must lie within the active project's distance
          // tolerance of the plane.
          if (point.DistanceTo(projected) > RenraNexProject.ActiveProject.DistanceTolerance)
          {
            return false;
          }
        }
      }
      // A member with no segments passes.
      return true;
    }
    public void AddMember(Member member)
    {
      MemberIds.Add(member.Id);
      member.AssemblyId = Id;

      // The first member added to an empty frame defines the plane. Later members only shift its
      // origin.
      if (Plane is null)
      {
        CreateInitialPlane(member);
      }
      else
      {
        RecomputePlane();
      }
    }
    public void RemoveMember(Member member)
    {
      MemberIds.Remove(member.Id);
      // Guid.Empty marks the member as unassigned, which the frame generator relies on.
      member.AssemblyId = Guid.Empty;

      RecomputePlane();
    }
    public override string ToString()
    {
      return "Frame: " + Name;
    }
    private void RecomputePlane()
    {
      // dev note: this will change geometry.
      if (Plane is null)
        return;

      List<Member> members = GetMembers();
      // With no members left, the plane keeps its last origin.
      if (members == null || members.Count == 0)
        return;

      // Fits a rectangle around every member's axis endpoints in a copy of the plane, so the live
      // plane is not altered here.
      Rectangle rectangle = new(
        members.SelectMany(m => new List<Point3d>
        {
          m.Axis.Start,
          m.Axis.End
        }),
        Plane.Duplicate()
      );

      double xOffset = rectangle.X.Start;
      Vector3d xTranslation = Plane.X * xOffset;
      double yOffset = rectangle.Y.Start;
      Vector3d yTranslation = Plane.Y * yOffset;

      // Only the origin moves, and the axes stay the same. For example, if the ranges start at -2
      // along X and 3 along Y, the origin moves by -2·X + 3·Y.
      Plane.Origin = Plane.Origin + xTranslation + yTranslation;
    }
  }

}
