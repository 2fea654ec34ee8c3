/*
 * Caches the Rhino display pieces of one member: mesh, outline, operation curves, label, bounding
 * box and color. ResetDisplayGeometry rebuilds them from the member at the current DetailLevel.
 * Transform applies a transform in place to whatever pieces exist. The constructor builds at the
 * default Label level, and a later DetailLevel change takes effect only when ResetDisplayGeometry
 * runs again.
 */
namespace RenraNex.Rhino.Data
{
  using RenraNex.Members;
  using System;
  using System.Collections.Generic;
  using global::Rhino.Geometry;
  using RenraNex.UI.Utilities;
  using RenraNex.Rhino.Core.Visualization;
  using STUDIO.RhinoCommon.Extensions;
  using System.Drawing;

  public class MemberDisplayData
  {
    public Guid MemberId { get; set; }

    public List<Curve> MemberOutline { get; set; }
    public Mesh MemberMesh { get; set; }
    public List<Curve> OperationCurves { get; set; }
    public TextEntity MemberLabel { get; set; }
    public BoundingBox BoundingBox { get; set; }

    public Color Color { get; private set; }
    public MemberDetailLevel DetailLevel { get; set; } = MemberDetailLevel.Label;

    public MemberDisplayData(Member member)
    {
      MemberId = member.Id;
      ResetDisplayGeometry(member);
    }

    public void Transform(Transform transform)
    {
      // BoundingBox is a struct property, so it is copied, transformed and assigned back.
      // Transforming the property directly would change only a temporary copy.
      var box = BoundingBox;
      box.Transform(transform);
      BoundingBox = box;
      // Null checks are needed because lower detail levels leave some pieces null, and None leaves
      // all of them null.
      MemberMesh?.Transform(transform);
      MemberLabel?.Transform(transform);
      OperationCurves?.ForEach(c => c.Transform(transform));
      MemberOutline?.ForEach(c => c.Transform(transform));
    }

    public void ResetDisplayGeometry(Member member)
    {
      try
      {
        // Levels add detail in steps. None clears every piece. Bound keeps a minimum-detail mesh
        // and outline. Label adds the label and operation curves. Full uses medium mesh detail.
        switch (DetailLevel)
        {
          case MemberDetailLevel.None:
          {
            MemberMesh = null;
            MemberOutline = null;
            MemberLabel = null;
            OperationCurves = null;
            break;
          }

          case MemberDetailLevel.Bound:
          {
            MemberMesh = RhinoMemberVisualizer.GetMesh(member, Core.Visualization.MemberMeshDetailLevel.Minimum);
            MemberOutline = RhinoMemberVisualizer.GetOutline(member, Core.Visualization.MemberMeshDetailLevel.Minimum);
            MemberLabel = null;
            OperationCurves = null;
            break;
          }
          case MemberDetailLevel.Label:
          {
            MemberMesh = RhinoMemberVisualizer.GetMesh(member, Core.Visualization.MemberMeshDetailLevel.Minimum);
            MemberOutline = RhinoMemberVisualizer.GetOutline(member, Core.Visualization.MemberMeshDetailLevel.Minimum);
            MemberLabel = RhinoMemberVisualizer.GetLabel(member);

            OperationCurves = RhinoMemberVisualizer.GetCurves(member);
            break;
          }

          case MemberDetailLevel.Full:
          {
            MemberMesh = RhinoMemberVisualizer.GetMesh(member, Core.Visualization.MemberMeshDetailLevel.Medium);
            MemberOutline = RhinoMemberVisualizer.GetOutline(member, Core.Visualization.MemberMeshDetailLevel.Medium);
            MemberLabel = RhinoMemberVisualizer.GetLabel(member);

            OperationCurves = RhinoMemberVisualizer.GetCurves(member);
            break;
          }
        }

        // The bounding box and color are recomputed at every level, None included.
        BoundingBox = CalculateBoundingBox(member);
        Color = ColorBy.GetMemberColor(RenraNexRhinoPlugIn.RhinoViewModel.UserSettings.ColorMembersBy, member);
      }
      catch
      {
        // Any exception from the visualizer or the color lookup falls back to black. Pieces
        // assigned before the failure keep their new values, and the bounding box keeps its old
        // one if the failure came before it was computed.
        Color = Color.Black;
      }
    }

    private BoundingBox CalculateBoundingBox(Member member)
    {
      try
      {
        // Bounds are measured in the XY plane and converted to a Rhino box. Any exception yields
        // BoundingBox.Empty instead of propagating.
        var box = member.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY).ToRhinoBox();
        return box.BoundingBox;
      }
      catch 
      {
        return BoundingBox.Empty;
      }
    }
  }
}
