using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;

using RenraNex.Members;
using STUDIO.Core.Utility.NameGenerators;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Assemblies
{
  /// <summary>
  /// An assembly that owns a plane; it transforms and scales through that plane only.
  /// </summary>
  public abstract class PlanarAssembly<TSelf> : Assembly<TSelf>, IPlanarAssembly where TSelf : Assembly<TSelf>
  {
    #region Constructors
    // Blank ctor for inheritance
    protected PlanarAssembly() { }
    #endregion

    #region Properties
    public Plane Plane { get; set; }
    #endregion

    #region Methods
    /// <summary>
    /// Transform the geometry of the assembly.
    /// </summary>
    /// <param name="transform"></param>
    public override void Transform(Transform transform)
    {
      Plane?.Transform(transform);
    }
    /// <summary>
    /// Uniformly scale the assembly.
    /// </summary>
    /// <param name="factor"></param>
    public override void Scale(double factor)
    {
      Transform scale = STUDIO.Core.Geometry.Transform.CreateScale(factor);
      Transform(scale);
    }
    /// <summary>
    /// Extract the graph.
    /// </summary>
    public PSub GetPSub()
    {
      return PSub.FromLines(
        GetMembers()
        .Select(m => m.Axis.Analytical)
        .SelectMany(x => x.Segments.Select(s => s.To2d(Plane)))
        );
    }

    /// <summary>
    /// Get the outer boundary of the assembly
    /// 
    /// In order to do that, we will generate a subdivision for the graph.
    /// We'll then take the first inner ring of the unbounded face, or the bounding
    /// rectangle when the subdivision has fewer than two faces.
    /// We'll then shift the lists as appropriate.
    /// </summary>
    /// <returns></returns>
    public Polyline GetEnvelope()
    {
      Polygon polygon;
      PSub psub = GetPSub();
      // With fewer than two faces the lines enclose no area, so the bounding rectangle along the X
      // direction is used instead.
      if (psub.Faces.Count < 2)
      {
        polygon = psub.GetBoundingRectangle(new Vector2d(1, 0)).ToPolygon();
      }
      else
      {
        // The inner ring of the unbounded face traces the outline of the whole graph.
        HalfEdgeCycle<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> outerRing = psub.Faces
        .Where(f => f.IsUnbounded)
        .First()
        .InnerRings
        .First();
        polygon = new Polygon
        (
          outerRing.Select(he => he.Origin.Location)
        ).Simplified();
      }
      // The start is the vertex with the smallest X + Y, which is nearest the plane's lower-left
      // corner; with a tie, the lowest index wins.
      int firstIndex = Enumerable
      .Range(0, polygon.Points.Count)
      .OrderBy(i => polygon.Points[i].X + polygon.Points[i].Y)
      .First();

      // Reversing the head and the tail separately flips the ring's direction while keeping the
      // chosen vertex first; for points 0..4 and a start of 2 the order is 2,1,0,4,3.
      List<Point2d> newPolyLine = polygon.Points.Take(firstIndex + 1).Reverse().ToList();
      List<Point2d> tail = polygon.Points.GetRange(firstIndex + 1, polygon.Points.Count - (firstIndex + 1));
      tail.Reverse();
      newPolyLine.AddRange(tail);

      return new Polygon(newPolyLine).To3d(Plane);
    }
    #endregion
  }
}
