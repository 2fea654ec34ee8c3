/*
 * Record with value equality that bundles a member's axis, flip flag, height, stick reference and
 * plane.
 */
using STUDIO.Core.Geometry;
using RenraNex.Stud.IO.FrameCad.Spec;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec;
public sealed record MemberPose(
  Line Axis,
  bool Flipped,
  double Height,
  StickRef StickRef,
  Plane Frame) { }
