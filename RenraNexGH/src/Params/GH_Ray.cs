/*
 * Wraps a 2D ray together with a plane that places it in 3D for viewport preview. The mesh and
 * wire passes both call Draw, which converts the ray to a Rhino line and draws a point at its
 * start and an arrow along it.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Plane = Rhino.Geometry.Plane;

namespace RenraNexGH.Params
{
  public class GH_Ray : GH_Goo<Ray2d>, IGH_PreviewData
  {
    public Plane Plane3d { get; set; }

    public GH_Ray() {}

    public GH_Ray(Ray2d ray, Plane plane3d)
    {
      Value = ray;
      Plane3d = plane3d;
    }
    
    public override bool IsValid => Value != null;

    public override string TypeName => "Ray";

    public override string TypeDescription => "Ray";

    /// <summary>
    /// The box covers the line that ToRhinoLine produces, so its extent depends on the length that
    /// this conversion gives the ray.
    /// </summary>
    public BoundingBox ClippingBox => Value.ToRhinoLine(Plane3d).BoundingBox;

    /// <summary>
    /// The mesh pass uses the material's diffuse colour and the wire pass uses the wire colour, so
    /// both follow Grasshopper's selection colouring.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      Draw(args.Pipeline, args.Material.Diffuse);
    }

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      Draw(args.Pipeline, args.Color);
    }
    
    private void Draw(DisplayPipeline pipeline, Color color)
    {
      if(Value == null)
        return;
      
      var l = Value.ToRhinoLine(Plane3d);
      pipeline.DrawPoint(l.From, color);
      pipeline.DrawArrow(l, color);
    }
    
    /// <summary>
    /// Both the ray and the plane are copied, so the duplicate shares neither with this instance.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      var rayCopy = Value.Duplicate();
      var planeCopy = Plane3d.Clone();
      
      return new GH_Ray(rayCopy, planeCopy);
    }

    public override string ToString()
    {
      return this.Value.ToString();
    }
  }
}
