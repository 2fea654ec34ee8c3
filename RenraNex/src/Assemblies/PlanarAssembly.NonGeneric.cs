/*
 * Handles assemblies in one plane: transforms move only the plane, and member axes are projected
 * into it to build a planar subdivision whose outer boundary becomes a 3D envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Assemblies
{
  public abstract class PlanarAssembly : Assembly, IPlanarAssembly
  {
    #region Properties

    public Plane Plane { get; set; }

    #endregion

    public override void Transform(Transform transform)
    {
      Plane?.Transform(transform);
    }

    public override void Scale(double factor)
    {
      var transform = STUDIO.Core.Geometry.Transform.CreateScale(factor);
      Transform(transform);
    }

    public PSub GetPSub()
    {
      // Throws if any member's analytical axis is not an ISegmentedCurve.
      return PSub.FromLines(GetMembers().Select(m => (ISegmentedCurve)m.Axis.Analytical).SelectMany(x => x.Segments.Select(s => s.To2d(Plane))));
    }

    public Polyline GetEnvelope()
    {
      var sp = GetPSub();

      Polygon envelope;
      // Fewer than two faces means the segments enclose no region, so a bounding rectangle stands
      // in.
      if (sp.Faces.Count < 2)
        envelope = sp.GetBoundingRectangle(new Vector2d(1d, 0d)).ToPolygon();
      else
        envelope = new Polygon(sp.Faces.First(f => f.IsUnbounded).InnerRings.First().Select(he => he.Origin.Location)).Simplified();

      // Starts at the point with the smallest X+Y and reverses the winding: for P0..P3 with n = 2
      // the order becomes P2, P1, P0, P3.
      var n = Enumerable.Range(0, envelope.Points.Count).OrderBy(i => envelope.Points[i].X + envelope.Points[i].Y).First();
      var points = envelope.Points.Take(n + 1).Reverse().ToList();
      var others = envelope.Points.GetRange(n + 1, envelope.Points.Count - (n + 1));
      others.Reverse();
      points.AddRange(others);
      return new Polygon(points).To3d(Plane);
    }
  }
}
