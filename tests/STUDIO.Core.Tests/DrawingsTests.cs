// Constraint solving, dimensions and multiviews as RenraNex and the GH drawing components use them.
using STUDIO.Core.Algorithms.Csp;
using STUDIO.Core.Algorithms.Csp.Constraints;
using STUDIO.Core.Drawings;
using STUDIO.Core.Drawings.Generators;
using STUDIO.Core.Drawings.Generators.Dims;
using STUDIO.Core.Drawings.Generators.Points;
using STUDIO.Core.Drawings.Objects;
using STUDIO.Core.Drawings.Style;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using Xunit;

namespace STUDIO.Core.Tests
{
    public class DrawingsTests
    {
        [Fact]
        public void SmallCspIsSolvedAndAnUnsatisfiableOneIsNot()
        {
            var a = new Variable<string, int>("A", new[] { 1, 2, 3 });
            var b = new Variable<string, int>("B", new[] { 1, 2, 3 });
            var c = new Variable<string, int>("C", new[] { 1, 2, 3 });
            var vars = new List<IVariable<string, int>> { a, b, c };
            var allDifferent = new NaryConstraint<string, int>(vars, values => values.Values.Distinct().Count() == values.Count);
            var aAboveB = new BinaryConstraint<string, int, string, int>(a, b, (x, y) => x > y);

            var solution = new CSPSolver().Solve(new Problem(vars, new IConstraint[] { allDifferent, aAboveB }));
            Assert.NotNull(solution);
            // Variables in problem order, values in domain order: the first consistent assignment.
            Assert.Equal(new[] { 2, 1, 3 }, vars.Select(v => solution.GetValue(v)));
            Assert.True(allDifferent.IsSatisfied(solution) && aAboveB.IsSatisfied(solution));

            // A > B > C > A has no solution.
            var cycle = new IConstraint[]
            {
                aAboveB,
                new BinaryConstraint<string, int, string, int>(b, c, (x, y) => x > y),
                new BinaryConstraint<string, int, string, int>(c, a, (x, y) => x > y),
            };
            Assert.Null(new CSPSolver().Solve(new Problem(vars, cycle)));
        }

        // The corners of a member outline, projected into the view.
        private class OutlineCorners : PointGenerator<Polyline>
        {
            public override List<Point2d> GetPoints(Polyline item, ViewSettings view) => item.Points.Select(p => p.To2d(view.Plane)).ToList();
        }

        // A front elevation: world X to the right, world Z up.
        private static ViewSettings Front() => new ViewSettings(new Plane(new Point3d(0, 0, 0), Vector3d.WorldX, Vector3d.WorldZ));

        [Fact]
        public void DimensionBetweenOutlinePointsHasTheMemberLength()
        {
            // A 900 long, 90 deep member outline in the elevation plane (y = 0), starting at x = 100.
            var outline = new Polyline(new Triple[] { new Point3d(100, 0, 50), new Point3d(1000, 0, 50), new Point3d(1000, 0, 140), new Point3d(100, 0, 140), new Point3d(100, 0, 50) });
            var dims = DimensionsFactory.Create(new IPointGenerator[] { new OutlineCorners() }, new DimString(new ElementStyle()), Vector2d.WorldX, null);
            var drawing = Drawing.Create(outline, new[] { dims }, Front());
            var dim = Assert.IsType<LinearDimension2d>(Assert.Single(Assert.Single(drawing.Elements).Geometry));
            Assert.Equal(900, (dim.PointB - dim.PointA).Dot(Vector2d.WorldX), 9);

            // Across the member, through an origin point, drawn as ticks with the length as text.
            var ticks = new Dimensions<Polyline>(new List<IPointGenerator<Polyline>> { new OutlineCorners() },
                new Ticks(LengthUnits.Millimeters, HorizontalJustification.Center, VerticalJustification.Bottom, 10, null),
                Vector2d.WorldY, new Explicit3d(new Point3d(1200, 0, 0)));
            var elements = ticks.Generate(outline, Front()).ToList();
            var text = Assert.IsType<Text2d>(Assert.Single(elements[1].Geometry));
            Assert.Equal("90", text.Content);
            Assert.Equal(1200, text.Frame.Origin.X, 9);
        }

        [Fact]
        public void DimensionLineRunsPastThePointsWithoutAnOrigin()
        {
            var outline = new Polyline(new Triple[] { new Point3d(100, 0, 50), new Point3d(1000, 0, 50), new Point3d(1000, 0, 140), new Point3d(100, 0, 140), new Point3d(100, 0, 50) });
            var dims = new Dimensions<Polyline>(new List<IPointGenerator<Polyline>> { new OutlineCorners() }, new DimString(new ElementStyle()), Vector2d.WorldX, null);
            var dim = (LinearDimension2d)dims.Generate(outline, Front()).Single().Geometry.Single();
            Assert.Equal(140, dim.DimLinePoint.Y, 9);                    // on the left side (+y) of all points
        }

        // Draws the outline of a box as seen in the view.
        private class BoxOutline : DrawingGenerator<Box>
        {
            public override IEnumerable<IDrawingElement> Generate(Box item, ViewSettings view)
            {
                var r = new Rectangle2d(item.CornerPoints.Select(p => p.To2d(view.Plane)), Vector2d.WorldX);
                return new[] { new DrawingElement(new IGeometry2d[] { r.ToPolyline2d() }, new ElementStyle(), null) };
            }
        }

        private static (double minX, double maxX, double minY, double maxY) Bounds(IDrawingElement e)
        {
            var pts = e.Geometry.OfType<Polyline2d>().SelectMany(p => p.Points).ToList();
            return (pts.Min(p => p.X), pts.Max(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.Y));
        }

        [Fact]
        public void MultiviewPlacesViewsApartBySpacing()
        {
            // 900 long (x), 40 wide (y), 90 high (z).
            var box = new Box(new Domain(0, 900), new Domain(0, 40), new Domain(0, 90), Plane.XY);
            IDrawingGenerator[] One() => new IDrawingGenerator[] { new BoxOutline() };
            var multiview = MultiviewFactory.Create(front: One(), left: One(), right: One(), top: One(), bottom: new IDrawingGenerator[0], spacing: 100);
            var elements = Drawing.Create(box, new[] { multiview }, Front()).Elements;
            Assert.Equal(4, elements.Count);                             // the empty bottom view is left out

            var front = Bounds(elements[0]);
            var left = Bounds(elements[1]);
            var right = Bounds(elements[2]);
            var top = Bounds(elements[3]);
            Assert.Equal((0.0, 900.0, 0.0, 90.0), front);
            Assert.Equal((-140.0, -100.0), (Math.Round(left.minX, 9), Math.Round(left.maxX, 9)));   // 40 wide, 100 left of the front
            Assert.Equal((1000.0, 1040.0), (Math.Round(right.minX, 9), Math.Round(right.maxX, 9)));
            Assert.Equal((190.0, 230.0), (Math.Round(top.minY, 9), Math.Round(top.maxY, 9)));     // 40 deep, 100 above
            // Side views keep the front's heights, the top view its x positions.
            Assert.Equal((0.0, 90.0), (Math.Round(right.minY, 9), Math.Round(right.maxY, 9)));
            Assert.Equal((0.0, 900.0), (Math.Round(top.minX, 9), Math.Round(top.maxX, 9)));
        }
    }
}
