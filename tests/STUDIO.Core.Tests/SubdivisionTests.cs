// Planar subdivision, rays and line strategies as RenraNex's region strategies use them.
using STUDIO.Core.DataStructures.Maps;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.Generators.Geometry2d;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using Xunit;

namespace STUDIO.Core.Tests
{
    public class SubdivisionTests
    {
        private static Point2d P(double x, double y) => new Point2d(x, y);

        private static List<Line2d> Rectangle(double x0, double y0, double x1, double y1) => new List<Line2d>
        {
            new Line2d(P(x0, y0), P(x1, y0)), new Line2d(P(x1, y1), P(x1, y0)), // given in any direction
            new Line2d(P(x1, y1), P(x0, y1)), new Line2d(P(x0, y1), P(x0, y0)),
        };

        private static PSub Wall() => PSub.FromLines(Rectangle(0, 0, 3000, 2400));

        private static PSub WallWithOpening() =>
            new PSub(new PSubBoolean(Wall(), PSub.FromLines(Rectangle(1050, 600, 1950, 1800))).GetDifference());

        private static double Area(IEnumerable<HalfEdge2d> ring)
        {
            var pts = ring.Select(h => h.Origin.Location).ToList();
            double a = 0;
            for (int i = 0; i < pts.Count; i++) a += pts[i].X * pts[(i + 1) % pts.Count].Y - pts[(i + 1) % pts.Count].X * pts[i].Y;
            return a / 2;
        }

        private static Face2d Solid(PSub psub) => Assert.Single(psub.Faces, f => !f.IsVoid);

        [Fact]
        public void RectangleOfFourLinesGivesOneBoundedFaceAndTheUnboundedFace()
        {
            var psub = Wall();
            Assert.Equal(2, psub.Faces.Count());
            var face = Solid(psub);
            Assert.False(face.IsUnbounded);
            Assert.Equal(4, face.OuterRing.Count);
            Assert.Equal(3000 * 2400, Area(face.OuterRing), 6);       // counter-clockwise
            Assert.Empty(face.InnerRings);

            var outside = Assert.Single(psub.Faces, f => f.IsUnbounded);
            Assert.True(outside.IsVoid);
            Assert.Null(outside.OuterRing);
            Assert.Equal(-3000 * 2400, Area(Assert.Single(outside.InnerRings)), 6);

            // Every half-edge is linked: twin of twin, next/prev, and the ring keeps its face.
            foreach (var h in psub.HalfEdges)
            {
                Assert.Same(h, h.Twin.Twin);
                Assert.Same(h, h.Next.Prev);
                Assert.Same(h.IncidentFace, h.Next.IncidentFace);
                Assert.Equal(h.Destination.Location, h.Next.Origin.Location);
            }
        }

        [Fact]
        public void SubtractingAnOpeningGivesAFaceWithAnInnerRing()
        {
            var psub = WallWithOpening();
            var face = Solid(psub);
            var hole = Assert.Single(face.InnerRings);
            Assert.Equal(4, hole.Count);
            Assert.Equal(-900 * 1200, Area(hole), 6);                  // clockwise
            Assert.Equal(3000 * 2400, Area(face.OuterRing), 6);
            Assert.True(psub.Faces.Where(f => !f.IsUnbounded && f != face).All(f => f.IsVoid)); // the opening is void

            // A region made from its boundary and opening outlines has the same shape.
            var region = PSub.FromPolygons(new Polygon(new[] { P(0, 0), P(3000, 0), P(3000, 2400), P(0, 2400) }),
                new[] { new Polygon(new[] { P(1050, 600), P(1950, 600), P(1950, 1800), P(1050, 1800) }) });
            var regionFace = Solid(region);
            Assert.Equal(-900 * 1200, Area(Assert.Single(regionFace.InnerRings)), 6);
            Assert.Equal(3, region.Faces.Count());                       // solid, opening (void), unbounded
        }

        [Fact]
        public void PSubRoundTripsThroughJsonWithItsIds()
        {
            // Regions keep their PSub in the project JSON; stored face and edge ids must still resolve after loading.
            var psub = WallWithOpening();
            var face = Solid(psub);
            face.Attributes.Add("Role", "Wall");
            var back = System.Text.Json.JsonSerializer.Deserialize<PSub>(System.Text.Json.JsonSerializer.Serialize(psub));
            Assert.Equal(psub.Id, back.Id);
            Assert.True(back.TryGetFace(face.Id, out var loaded) && !loaded.IsVoid);
            Assert.Equal("Wall", loaded.Attributes["Role"]);
            Assert.Equal(-900 * 1200, Area(Assert.Single(loaded.InnerRings)), 6);
            Assert.All(psub.HalfEdges, h => Assert.Equal(h.Next.Id, back.HalfEdges[h.Id].Next.Id));
            Assert.All(back.HalfEdges, h => Assert.Same(h, h.Next.Prev));
        }

        [Fact]
        public void OffsetEdgeAndConcaveExtensionsSplitTheFace()
        {
            // Offsetting the bottom edge 600 into the face cuts a strip; the edge keeps its id and borders the strip.
            var wall = Wall();
            var bottom = wall.HalfEdges.Single(h => !h.IncidentFace.IsVoid && h.Origin.Location.Y == 0 && h.Destination.Location.Y == 0);
            var offset = new OffsetEdge(wall, bottom.Id, 600).Execute();
            Assert.Equal(2, offset.Faces.Count(f => !f.IsVoid));
            Assert.True(offset.TryGetHalfEdge(bottom.Id, out var kept));
            Assert.Equal(3000 * 600, Area(kept.IncidentFace.OuterRing), 6);

            // Around an opening every corner is concave; extending the vertical edges (the default
            // direction) up and down to the wall edges gives jamb strips left and right, a header above and a sill below.
            var extended = new ExtendConcaveEdges(WallWithOpening(), 1).Execute();
            var areas = extended.Faces.Where(f => !f.IsVoid).Select(f => Area(f.OuterRing)).OrderBy(a => a).ToList();
            Assert.Equal(new[] { 900.0 * 600, 900.0 * 600, 1050.0 * 2400, 1050.0 * 2400 }, areas.Select(a => Math.Round(a, 6)));
        }

        // Vertical rays from the bottom edge, every 600 across the 3000 wide face, split it into five.
        private static void AssertSplitIntoFive(PSub wall, List<Ray2d> rays)
        {
            var op = new AddRays(wall, rays.Select(r => Tuple.Create(r, (IRayLineStrategy)new SpanOrigin())));
            var result = op.Execute();
            var solids = result.Faces.Where(f => !f.IsVoid).ToList();
            Assert.Equal(5, solids.Count);
            Assert.All(solids, f => Assert.Equal(600 * 2400, Area(f.OuterRing), 6));
            Assert.Equal(8, op.GetNewEdges().Count());                  // 4 inner edges, both sides (the outer two lie on old edges)
            Assert.Equal(4, wall.HalfEdges.Count() / 2);                 // the input is left as it was
        }

        [Fact]
        public void AddRaysSplitsTheFaceAlongEachRay()
        {
            // A positive offset shifts a ray to its right: +x for a ray going up.
            var first = new Ray2d(P(0, 0), Vector2d.WorldY);
            AssertSplitIntoFive(Wall(), Enumerable.Range(0, 6).Select(i => first.Offset(600 * i)).ToList());
        }

        [Fact]
        public void AddRaysWithOffsetPatternSplitsTheFace()
        {
            var wall = Wall();
            var generator = new OffsetPattern(new Relative2d(Vector2d.WorldY, 0, 0, 0, 0), new List<double> { 600 });
            var rays = generator.GetRays(Solid(wall), new RayGenContext(Plane.XY)).ToList();
            Assert.Equal(new[] { 0.0, 600, 1200, 1800, 2400, 3000 }, rays.Select(r => Math.Round(r.Origin.X, 6)).OrderBy(x => x));
            AssertSplitIntoFive(wall, rays);
        }

        [Fact]
        public void EachLineStrategyOnOneRayCrossingAFace()
        {
            // Along y = 1200 from x = 500: hits at x = 0, 1050 and 1950 (the opening), 3000.
            var wall = WallWithOpening();
            var ray = new Ray2d(P(500, 1200), Vector2d.WorldX);
            var hits = new RayPSubIntersection(ray, wall).IntersectionResults;
            Assert.Equal(new[] { -500.0, 550, 1450, 2500 }, hits.Select(h => Math.Round(h.Parameter, 6)));

            IRayLineStrategy D(double a, double b) => new FixedDomain(new Domain(a, b));
            var cases = new (IRayLineStrategy strategy, double[] xs)[]
            {
                (new Complete(), new[] { 0.0, 3000 }),
                (new Complete(true), new[] { 0.0, 3000 }),
                (new SpanOrigin(), new[] { 0.0, 1050 }),
                (new FirstPositive(areRaysBounded: true), new[] { 500.0, 1050 }),
                (new FirstPositive(false), new[] { 1050.0, 1950 }),
                (new XPositive(n: 2, inclusive: true), new[] { 500.0, 1950 }),
                (new XPositive(3, false), new[] { 1050.0, 3000 }),
                (new FixedLength(300, true), new[] { 500.0, 800 }),
                (new FixedLength(1000, true), new[] { 500.0, 1050 }),
                (new FixedLength(1000, false), new[] { 500.0, 1500 }),
                (D(-200, 100), new[] { 300.0, 600 }),
                (new NegativePositive(new XPositive(2, true), new Complete()), new[] { 0.0, 1950 }),
                (new Union(new List<IRayLineStrategy> { new FirstPositive(true), D(1400, 1600) }), new[] { 500.0, 1050, 1900, 2100 }),
                (new Intersection(new List<IRayLineStrategy> { new Complete(), D(-1000, 100) }), new[] { 0.0, 600 }),
                (new Difference(new Complete(), new List<IRayLineStrategy> { D(0, 1000) }), new[] { 0.0, 500, 1500, 3000 }),
                (new SplitAtIntersections(new Complete()), new[] { 0.0, 1050, 1050, 1950, 1950, 3000 }),
            };
            foreach (var (strategy, xs) in cases)
            {
                var lines = strategy.GetLines(hits, ray).ToList();
                var got = lines.SelectMany(l => new[] { l.PointA, l.PointB }).ToList();
                Assert.True(got.All(p => Math.Abs(p.Y - 1200) < 1e-6), strategy.ToString());
                Assert.True(xs.SequenceEqual(got.Select(p => Math.Round(p.X, 6))), $"{strategy}: {string.Join(" ", got.Select(p => p.X))}");
            }

            // Scale reaches nested strategies (a unit change): 300 -> 600 long.
            var nested = new Union(new List<IRayLineStrategy> { new FixedLength(300, false) });
            nested.Scale(2);
            Assert.Equal(600, nested.GetLines(hits, ray).Single().Length, 6);

            // Only the pieces inside the face: the opening is left out.
            var inFace = new RayPSubIntersection(ray, wall).GetIntersectionLinesInFace(Solid(wall).Id).ToList();
            Assert.Equal(new[] { 1050.0, 1050 }, inFace.Select(l => Math.Round(l.Length, 6)));
        }

        [Fact]
        public void ChangeMapAfterASplit()
        {
            var wall = Wall();
            var face = Solid(wall);
            var bottom = wall.HalfEdges.Single(h => h.IncidentFace == face && h.Origin.Location.Y == 0 && h.Destination.Location.Y == 0);
            var left = wall.HalfEdges.Single(h => h.IncidentFace == face && h.Origin.Location.X == 0 && h.Destination.Location.X == 0);

            var split = new AddEdges(wall, new[] { new Line2d(P(1000, 0), P(1000, 2400)) });
            var result = split.Execute();
            var map = split.ChangeMap;

            // The split face maps to both pieces; one keeps the old id.
            var faceIds = map.GetForward(face.Id);
            Assert.Equal(2, faceIds.Count);
            Assert.Contains(face.Id, faceIds);
            Assert.All(faceIds, id => Assert.True(result.TryGetFace(id, out var f) && !f.IsVoid));
            // A split edge maps to its two pieces; an untouched one to itself.
            var bottomIds = map.GetForward(bottom.Id);
            Assert.Equal(new[] { 1000.0, 2000 }, bottomIds.Select(id => result.HalfEdges[id].ToLine2d().Length).OrderBy(x => x));
            Assert.Contains(bottom.Id, bottomIds);
            Assert.Equal(new[] { left.Id }, map.GetForward(left.Id));
            // Every id still in the subdivision is reached from an old id or is one of the new edges.
            var reached = new HashSet<Guid>(wall.HalfEdges.SelectMany(h => map.GetForward(h.Id)).Concat(split.GetNewEdges().Select(h => h.Id)));
            Assert.All(result.HalfEdges, h => Assert.Contains(h.Id, reached));

            // Two operations in a row: merged maps take the first ids to the final ones.
            var second = new AddEdges(result, new[] { new Line2d(P(0, 1200), P(3000, 1200)) });
            var final = second.Execute();
            var merged = IdMap.Merge(map, second.ChangeMap);
            Assert.Equal(4, merged.GetForward(face.Id).Count);
            Assert.All(merged.GetForward(face.Id), id => Assert.True(final.TryGetFace(id, out _)));
        }
    }
}
