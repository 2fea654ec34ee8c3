// A drawing of one member with a dimension, rendered by STUDIO.RhinoCommon.Drawings and baked into the stand-in document,
// joined as RenraNex.GH's Draw and Bake Drawing components do it (through STUDIO.GH's GH_Drawing):
// Drawing.Create -> RhinoDrawingRenderer.Render -> placed on the drawing plane -> RhinoDrawing.Bake.
using RenraNex.Drawings.Members;
using RenraNex.Drawings.Points.Members;
using RenraNex.Members;
using RenraNex.Members.ColorRules;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry.Units;
using STUDIO.RhinoCommon.Drawings;
using STUDIO.RhinoCommon.Extensions;
using Xunit;
using R = Rhino.Geometry;
using S = STUDIO.Core.Geometry;

public class DrawingTests
{
    [Fact]
    public void MemberShapeWithDimensionBakesItsOutlineAndADimension()
    {
        // A 1000 long stud along X whose 41 high flanges stand across Y when seen from above.
        var member = new Member(new S.Line(new S.Point3d(0, 0, 0), new S.Point3d(1000, 0, 0)), "M1", new S.Vector3d(0, 1, 0))
        {
            MemberType = new StudMemberType(92, 41, 10, 1.0, LengthUnits.Millimeters)
        };
        var generators = new List<IDrawingGenerator>
        {
            new MemberShape { ColorRule = new Uniform() },
            DimensionsFactory.Create(
                new IPointGenerator[] { new PointOnMember(0, XJustification.Center, YJustification.Middle), new PointOnMember(1, XJustification.Center, YJustification.Middle) },
                new DimString(new ElementStyle()), new S.Vector2d(1, 0), null),
        };
        var drawing = Drawing.Create(member, generators, new ViewSettings(R.Plane.WorldXY.ToStudioPlane()));

        var rendered = RhinoDrawingRenderer.Render(drawing);
        var drawingPlane = new R.Plane(new R.Point3d(0, 0, 500), R.Vector3d.XAxis, R.Vector3d.YAxis);
        rendered.Transform(R.Transform.PlaneToPlane(R.Plane.WorldXY, drawingPlane));
        var doc = Rhino.RhinoDoc.Create(null);
        rendered.Bake(null);

        var objects = doc.Objects.ToList();
        Assert.Equal(3, objects.Count);

        // The member's side: a solid hatch and its black outline, the rectangle of length x height.
        var hatch = Assert.IsType<R.Hatch>(objects[0].Geometry);
        var outline = Assert.IsType<R.PolylineCurve>(objects[1].Geometry);
        Assert.True(outline.IsClosed);
        Assert.True(outline.TryGetPolyline(out var corners));
        Assert.Equal(5, corners.Count);
        var box = outline.GetBoundingBox(true);
        Assert.Equal(new R.Point3d(0, -20.5, 500), box.Min);
        Assert.Equal(new R.Point3d(1000, 20.5, 500), box.Max);
        Assert.Equal(box, hatch.GetBoundingBox(true));
        Assert.Equal(System.Drawing.Color.Black.ToArgb(), objects[1].Attributes.ObjectColor.ToArgb());
        Assert.Equal(0.15, objects[1].Attributes.PlotWeight, 9);
        Assert.Equal(System.Drawing.Color.Gray.R, objects[0].Attributes.ObjectColor.R);

        // The dimension measures the member's axis from end to end on the drawing plane.
        var dim = Assert.IsType<R.LinearDimension>(objects[2].Geometry);
        Assert.Equal(1000, dim.NumericValue, 9);
        Assert.Equal(new R.Point3d(0, 0, 500), dim.Plane.PointAt(dim.ExtensionLine1End.X, dim.ExtensionLine1End.Y));
        Assert.Equal(new R.Point3d(1000, 0, 500), dim.Plane.PointAt(dim.ExtensionLine2End.X, dim.ExtensionLine2End.Y));
        Assert.Equal(doc.DimStyles.First().Id, dim.DimensionStyleId);
    }
}
