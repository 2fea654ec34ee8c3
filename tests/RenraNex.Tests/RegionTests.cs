// Regions from an outline with an opening and the shipped recipe R1, run as SFCreateRegion runs it:
// the CreateRegion command through the command manager.
using RenraNex.Commands;
using RenraNex.Commands.Regions;
using RenraNex.Projects;
using RenraNex.Regions;
using STUDIO.Core.Geometry;
using Xunit;
using Xunit.Abstractions;

namespace RenraNex.Tests
{
    /// <summary>
    /// Each test starts a fresh active project and then builds a region in one of two ways: through
    /// the CreateRegion command via Create, or by constructing a Region from a recipe and a polygon
    /// subdivision and calling Generate. It then checks member axes and lengths in the XY plane
    /// against the outline's numbers.
    /// </summary>
    public class RegionTests
    {
        /// <summary>
        /// xUnit's per-test output sink; the tests write each member's axis and length to it so
        /// that a failing geometric assertion can be read against the actual layout.
        /// </summary>
        private readonly ITestOutputHelper _out;
        public RegionTests(ITestOutputHelper output) => _out = output;

        /// <summary>
        /// The first corner is repeated as the fifth point, so the polyline is closed at z = 0;
        /// compare the three-point open outline that AnOpenOutlineIsRefusedWithAMessage expects
        /// CreateRegion to refuse.
        /// </summary>
        private static Polyline Rectangle(double x0, double y0, double x1, double y1) => new Polyline(new[]
        {
            new Point3d(x0, y0, 0), new Point3d(x1, y0, 0), new Point3d(x1, y1, 0), new Point3d(x0, y1, 0), new Point3d(x0, y0, 0),
        });

        /// <summary>
        /// Runs the shipped recipe R1 on a 3000 by 2400 outline with the given openings, forcing
        /// every member to the S350 type, and returns the single region the project then holds.
        /// </summary>
        private Region Create(params Polyline[] openings)
        {
            Fixture.NewProject();
            var recipe = TypeLibrary.Instance.Recipes.Single(r => r.Name == "R1");
            var command = new CreateRegion("W1", Rectangle(0, 0, 3000, 2400), openings, recipe) { MemberTypes = new[] { Fixture.S350 } };
            // The failure message is captured in a local so that a command which reports failure
            // through the event fails the test even when Execute returns true.
            string failure = null;
            CommandManager.OnCommandFailedEvent handler = m => failure = m;
            // The handler is held in a variable so the same delegate can be unsubscribed; the
            // finally block removes it even if the assertion throws, so it does not stay attached
            // to the static event across later tests.
            CommandManager.OnCommandFailed += handler;
            try { Assert.True(CommandManager.Instance.Execute(command)); }
            finally { CommandManager.OnCommandFailed -= handler; }
            Assert.Null(failure);
            // Assert.Single checks that exactly one region exists and also returns it.
            return Assert.Single(RenraNexProject.ActiveProject.Structures.OfType<Region>());
        }

        /// <summary>
        /// A member counts as vertical at x only when both ends lie within 0.01 of x. Horizontal
        /// applies the same test to Y, so sloping members match neither.
        /// </summary>
        private static bool Vertical(RenraNex.Members.Member m, double x) => Math.Abs(m.Axis.Start.X - x) < 0.01 && Math.Abs(m.Axis.End.X - x) < 0.01;
        private static bool Horizontal(RenraNex.Members.Member m, double y) => Math.Abs(m.Axis.Start.Y - y) < 0.01 && Math.Abs(m.Axis.End.Y - y) < 0.01;

        [Fact]
        public void OutlineWithAnOpeningGetsStudsEdgeMembersJambsAndAHeader()
        {
            // The opening spans x 1000 to 1900 and y 600 to 1800.
            var region = Create(Rectangle(1000, 600, 1900, 1800));
            foreach (var m in region.Members)
                _out.WriteLine($"{m.Axis.Start} -> {m.Axis.End} len {m.Length:0.#}");

            Assert.Equal("W1", region.Name);
            Assert.All(region.Members, m => Assert.Equal(Fixture.S350.Id, m.MemberTypeId));
            // Edge members on the four sides of the outline, at least as long as the sides.
            Assert.Single(region.Members, m => Horizontal(m, 0) && m.Length >= 3000);
            Assert.Single(region.Members, m => Horizontal(m, 2400) && m.Length >= 3000);
            Assert.Single(region.Members, m => Vertical(m, 0) && m.Length >= 2400);
            Assert.Single(region.Members, m => Vertical(m, 3000) && m.Length >= 2400);
            // Jambs on both sides of the opening and a header over it, outside the opening, each running on over the other by its 41.3 flange at both ends.
            Assert.Single(region.Members, m => Vertical(m, 1000) && Math.Abs(m.Length - 1282.6) < 0.01);
            Assert.Single(region.Members, m => Vertical(m, 1900) && Math.Abs(m.Length - 1282.6) < 0.01);
            Assert.Single(region.Members, m => Horizontal(m, 1800) && Math.Abs(m.Length - 982.6) < 0.01);
            // Wall fill at 600: full studs clear of the opening standing between the tracks, short ones above and below it.
            Assert.Single(region.Members, m => Vertical(m, 600) && Math.Abs(m.Length - 2394.62) < 0.01);
            Assert.Single(region.Members, m => Vertical(m, 2400) && Math.Abs(m.Length - 2394.62) < 0.01);
            Assert.Equal(2, region.Members.Count(m => Vertical(m, 1200) && m.Length < 700));
            Assert.Equal(2, region.Members.Count(m => Vertical(m, 1800) && m.Length < 700));
            Assert.NotEmpty(region.Connections);
        }

        [Fact]
        public void TheNewProjectsRecipeFramesInsideTheOutlineAndClearOfTheOpening()
        {
            Fixture.NewProject();
            // This assumes a new project carries exactly one recipe, and that it is named R1.
            Assert.Equal("R1", Assert.Single(RenraNexProject.ActiveProject.Recipes).Name);
            var boxes = Create(Rectangle(1000, 600, 1900, 1800)).Members.Select(m => m.GetBoundingBox(Plane.XY)).ToList();
            Assert.All(boxes, b => Assert.True(b.X.Min > -0.01 && b.X.Max < 3000.01 && b.Y.Min > -0.01 && b.Y.Max < 2400.01));
            // Each box must lie wholly left of, right of, below or above the opening, with 0.01 of
            // slack, so a member may touch the opening's edge but must not overlap it.
            Assert.All(boxes, b => Assert.True(b.X.Max < 1000.01 || b.X.Min > 1899.99 || b.Y.Max < 600.01 || b.Y.Min > 1799.99));
        }

        [Fact]
        public void OutlineWithoutOpeningsGetsFullStudsEveryStep()
        {
            var region = Create();
            // Fill studs are picked as members with constant X strictly between 1 and 2999, which
            // excludes the vertical edge members at 0 and 3000.
            var studs = region.Members.Where(m => Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 0.01 && m.Axis.Start.X > 1 && m.Axis.Start.X < 2999).ToList();
            // 3000 filled at a spacing of 600 gives studs at 600, 1200, 1800 and 2400.
            Assert.Equal(new double[] { 600, 1200, 1800, 2400 }, studs.Select(m => Math.Round(m.Axis.Start.X)).OrderBy(x => x));
            // 8 members = 4 edge members + 4 fill studs.
            Assert.Equal(8, region.Members.Count);
        }

        [Fact]
        public void EdgeAndFaceMembersAreFoundByTheirHost()
        {
            var region = Create(Rectangle(1000, 600, 1900, 1800));
            // TrueCondition matches every half edge and every face, so all edge-hosted and all
            // face-hosted members come back.
            var edge = RenraNex.Regions.Utility.GetMembersByHost.GetEdgeMembers(region, new STUDIO.Core.Conditions.Primitives.TrueCondition<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>());
            var face = RenraNex.Regions.Utility.GetMembersByHost.GetFaceMembers(region, new STUDIO.Core.Conditions.Primitives.TrueCondition<STUDIO.Core.Geometry.Subdivision.Face2d>(), false);
            // Four outline edges, two jambs, header and sill sit on edges; the six fill studs on the face.
            Assert.Equal(8, edge.Count());
            Assert.Equal(6, face.Count());
            // 8 + 6 = 14 distinct ids: the four edge members, two jambs, header, sill, two full
            // studs and four short studs. So every member is hosted by exactly one of the two
            // kinds.
            Assert.Equal(region.Members.Count, edge.Concat(face).Select(m => m.Id).Distinct().Count());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)] // an extra vertex in the middle of the bottom side is no corner and adds no bay
        public void TrussFillOnALongLowPanelGivesBaysNoWiderThanTheMaximum(bool midVertex)
        {
            Fixture.NewProject();
            var setup = new RenraNex.Regions.Utility.MemberSetup { MemberTypeId = Fixture.S350.Id };
            // Bays alternate between the DownRight and UpRight strategies.
            var pattern = new RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern.Alternate(
                new RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies.DownRight(0), new RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies.UpRight(0), 400);
            // The recipe puts members on the outline's edges and a truss fill whose bays are at
            // most 1200 wide, with verticals between the bays.
            var recipe = new Recipe(new List<IRegionStrategy>
            {
                new RenraNex.Regions.Strategies.Edge.MemberOnEdge(setup),
                new RenraNex.Regions.Strategies.Face.TrussFill(1200, pattern, setup) { IncludeVerticals = true },
            }) { Name = "T" };
            // A 6000 by 900 panel.
            var corners = new List<Point2d> { new Point2d(0, 0), new Point2d(6000, 0), new Point2d(6000, 900), new Point2d(0, 900) };
            // Inserting at index 1 puts (3000, 0) between (0, 0) and (6000, 0), so it lies on the
            // straight bottom side.
            if (midVertex) corners.Insert(1, new Point2d(3000, 0));
            var outline = new STUDIO.Core.Geometry.Polygon(corners);
            var psub = STUDIO.Core.Geometry.Subdivision.PSub.FromPolygons(outline, new STUDIO.Core.Geometry.Polygon[0]);
            // Unlike Create, this executes no command; the region is filled by calling Generate
            // directly.
            var region = new Region(new Asset<Recipe>(recipe, AssetSource.Local), psub, Plane.XY) { Name = "T1" };

            region.Generate();

            foreach (var m in region.Members)
                _out.WriteLine($"{m.Axis.Start} -> {m.Axis.End} len {m.Length:0.#}");
            // Distinct merges members that share an X, such as a vertical edge member and anything
            // else at the same X, so each X position appears once.
            var verticals = region.Members.Where(m => Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 0.01).Select(m => m.Axis.Start.X).Distinct().OrderBy(x => x).ToList();
            // Diagonals are members whose X and Y both change between their ends.
            var diagonals = region.Members.Where(m => Math.Abs(m.Axis.Start.X - m.Axis.End.X) > 0.01 && Math.Abs(m.Axis.Start.Y - m.Axis.End.Y) > 0.01).ToList();
            // 6000 at no more than 1200 a bay: five bays, one diagonal in each, four verticals between them.
            Assert.Equal(5, diagonals.Count);
            // The range 100 to 5900 excludes the vertical edge members at 0 and 6000.
            Assert.Equal(4, verticals.Count(x => x > 100 && x < 5900));
            // Zip pairs each X with the next one to give the bay widths; the 41.3 allowance admits
            // a flange's offset. With 6000 split into 5 bays, each bay is 1200.
            Assert.All(verticals.Zip(verticals.Skip(1), (a, b) => b - a), bay => Assert.True(bay <= 1200 + 41.3, $"bay {bay}"));
        }

        [Fact]
        public void PriorityByDirectionMapsVerticalAndHorizontalMembersIntoItsRange()
        {
            Fixture.NewProject();
            var setup = new RenraNex.Regions.Utility.MemberSetup { MemberTypeId = Fixture.S350.Id };
            // The modifier works from the direction (0, 1, 0) and the range 0 to 10. The test
            // expects members along Y to get 10 and members along X to get 0.
            setup.Modifiers.Add(new RenraNex.Regions.Modifiers.PriorityByDirection(new Vector3d(0, 1, 0), new Domain(0, 10), true));
            var recipe = new Recipe(new List<IRegionStrategy>
            {
                new RenraNex.Regions.Strategies.Edge.MemberOnEdge(setup),
                new RenraNex.Regions.Strategies.Face.WallFill(600, setup, null),
            }) { Name = "P" };
            var outline = new STUDIO.Core.Geometry.Polygon(new[] { new Point2d(0, 0), new Point2d(3000, 0), new Point2d(3000, 2400), new Point2d(0, 2400) });
            var region = new Region(new Asset<Recipe>(recipe, AssetSource.Local), STUDIO.Core.Geometry.Subdivision.PSub.FromPolygons(outline, new STUDIO.Core.Geometry.Polygon[0]), Plane.XY);

            region.Generate();

            Assert.All(region.Members, m => Assert.Equal(Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 0.01 ? 10 : 0, m.Priority));
            // 6 members run along Y: the two vertical edge members plus the fill studs at 600,
            // 1200, 1800 and 2400.
            Assert.Equal(6, region.Members.Count(m => m.Priority == 10));
        }

        [Fact]
        public void TrimByFaceRemovingOutsideKeepsStudsThatLieInAMatchingFace()
        {
            Fixture.NewProject();
            var setup = new RenraNex.Regions.Utility.MemberSetup { MemberTypeId = Fixture.S350.Id };
            setup.Modifiers.Add(new RenraNex.Regions.Modifiers.TrimByFace(new STUDIO.Core.Conditions.Primitives.TrueCondition<STUDIO.Core.Geometry.Subdivision.Face2d>(), false, false, true));
            // This recipe has only wall fill and no edge strategy, so every member is a fill stud.
            var recipe = new Recipe(new List<IRegionStrategy> { new RenraNex.Regions.Strategies.Face.WallFill(600, setup, null) }) { Name = "O" };
            var outline = new STUDIO.Core.Geometry.Polygon(new[] { new Point2d(0, 0), new Point2d(3000, 0), new Point2d(3000, 2400), new Point2d(0, 2400) });
            var region = new Region(new Asset<Recipe>(recipe, AssetSource.Local), STUDIO.Core.Geometry.Subdivision.PSub.FromPolygons(outline, new STUDIO.Core.Geometry.Polygon[0]), Plane.XY);

            region.Generate();

            // Every stud lies in the region's face, so none is outside all matching faces.
            Assert.Equal(4, region.Members.Count);
        }

        [Fact]
        public void ScalingADecoratedPackScalesItsHeightOnce()
        {
            // The decorator wraps an EmptyPack of height 100.
            var pack = new RenraNex.Regions.Strategies.Packs.Decorators.PackAttributor(new RenraNex.Regions.Strategies.Packs.EmptyPack(100),
                RenraNex.Regions.Strategies.Packs.Decorators.PackFaceComponentType.Face, new List<STUDIO.Core.DataStructures.Attributes.ObjectAttribute>());
            pack.Scale(25.4);
            // 100 × 25.4 = 2540. If both the decorator and the inner pack applied the scale, the
            // height would be 100 × 25.4 × 25.4 = 64516.
            Assert.Equal(2540, pack.Height, 6);
        }

        [Fact]
        public void UndoRemovesTheRegionAndRedoBringsTheSameOneBack()
        {
            var region = Create();
            // Undo acts on the CreateRegion command that Create executed, which leaves the project
            // with no structures.
            Assert.True(CommandManager.Instance.Undo());
            Assert.Empty(RenraNexProject.ActiveProject.Structures);
            Assert.True(CommandManager.Instance.Redo());
            // The equal Id shows that redo restores the same region rather than generating a new
            // one.
            Assert.Equal(region.Id, Assert.Single(RenraNexProject.ActiveProject.Structures).Id);
        }

        [Fact]
        public void AnOpenOutlineIsRefusedWithAMessage()
        {
            Fixture.NewProject();
            // Three points that never return to the start form an open outline.
            var open = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(3000, 0, 0), new Point3d(3000, 2400, 0) });
            // Single() with no predicate assumes the type library holds exactly one recipe.
            var recipe = TypeLibrary.Instance.Recipes.Single();
            // The refusal comes from the CreateRegion constructor itself, before any command is
            // executed.
            var error = Assert.Throws<ArgumentException>(() => new CreateRegion("W1", open, new Polyline[0], recipe));
            Assert.Contains("closed, planar", error.Message);
        }

        [Fact]
        public void RecipeSurvivesAJsonRoundTripWithItsStrategies()
        {
            var recipe = TypeLibrary.Instance.Recipes.Single(r => r.Name == "R1");
            var back = System.Text.Json.JsonSerializer.Deserialize<Recipe>(System.Text.Json.JsonSerializer.Serialize(recipe));
            // Comparing the strategy types in order checks that the polymorphic strategy list
            // keeps its concrete types and sequence through System.Text.Json.
            Assert.Equal(recipe.Strategies.Select(s => s.GetType()), back.Strategies.Select(s => s.GetType()));
            Assert.Equal(600, back.Strategies.OfType<RenraNex.Regions.Strategies.Face.WallFill>().Single().Spacing);
        }
    }
}
