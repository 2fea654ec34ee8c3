/*
 * Builds a 3D outline around a set of sticks by taking the bounding rectangle of their
 * start-to-end axes in a plane, aligned to that plane's X direction.
 */
using STUDIO.Core.Geometry;
using RenraNex.Stud.IO.FrameCad.Spec;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Stud.IO.FrameCad.Domain.ToSpec;

public static class FrameSpecUtils {
  public static Polyline ComputeEnvelope(IEnumerable<StickSpec> stickSpecs, Plane frame) {

    IEnumerable<Line> axes = stickSpecs.Select(s => new Line(s.Start, s.End));

    var env2d = Rectangle2d.CreateBoundingRectangle(axes, frame, frame.X);

    return env2d.ToPolyline2d().To3d(frame);
  }
}
