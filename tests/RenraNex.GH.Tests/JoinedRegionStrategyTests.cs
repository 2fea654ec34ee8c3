// The legacy region strategies joined from RenraNexGH: each fed into Create Recipe / Create Region
// on a 3000 x 2400 wall, behind the sign-in check.
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Regions.Main;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNexGH.Regions;
using RenraNexGH.Regions.Face;
using RenraNexGH.Regions.Packs;
using Rhino.Geometry;
using Xunit;

namespace RenraNex.GH.Tests
{
    public class JoinedRegionStrategyTests
    {
        /// <summary>
        /// Wraps a library type found by name. First throws if no type has that name.
        /// </summary>
        private static GH_MemberType Library(string name) => new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == name));

        /// <summary>
        /// Turns the strategies into one recipe. It then solves Create Region on a 3000 × 2400 wall
        /// with that recipe, S350 and T350, and unwraps the region.
        /// </summary>
        private static Region Wall(params IGH_Goo[] strategies)
        {
            var recipe = new CreateRecipe();
            recipe.Set(0, strategies);
            recipe.SolveBehindSignIn();
            var region = new CreateRegion();
            region.Set(0, JobTests.WallPSub(3000, 2400));
            region.Set(1, recipe.Out(0).Single());
            region.Set(2, Library("S350"), Library("T350"));
            region.SolveBehindSignIn();
            return (Region)region.Out(0).Single().ScriptVariable();
        }

        /// <summary>
        /// A member counts as vertical when its start and end X differ by less than 1e-6.
        /// Horizontal members are dropped, and the X values are rounded to three places and sorted
        /// ascending.
        /// </summary>
        private static IEnumerable<double> VerticalXs(Region region) =>
            region.Members.Where(m => Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 1e-6).Select(m => Math.Round(m.Axis.Start.X, 3)).OrderBy(x => x);

        [Fact]
        public void ParallelMembersFillTheWallAtTheirSpacing()
        {
            var parallel = new ParallelMembersStrategy();
            // Spacing 600 from the origin. Input 5 takes the start point.
            parallel.Set(0, 600.0);
            parallel.Set(1, new Vector3d(0, 1, 0));
            parallel.Set(5, new Point3d(0, 0, 0));
            parallel.SolveBehindSignIn();

            var region = Wall(parallel.Out(0).Single());
            // Only the interior positions 600 to 2400 appear. The outline edges at 0 and 3000 get
            // no vertical member from this strategy.
            Assert.Equal(new[] { 600.0, 1200, 1800, 2400 }, VerticalXs(region));
        }

        [Fact]
        public void LineAndPointMemberGeneratorsPlaceOneMemberEach()
        {
            var line = new LineMemberGenerator();
            // A vertical line at X 1000. The point at (2000, 100) yields the second vertical, at X
            // 2000.
            line.Set(0, new LineCurve(new Point3d(1000, 0, 0), new Point3d(1000, 2400, 0)));
            line.SolveBehindSignIn();
            var point = new CreatePointMemberGenerator_Component();
            point.Set(0, new Point3d(2000, 100, 0));
            point.SolveBehindSignIn();
            var fill = new MemberGeneratorStrategy();
            // Both generators go into the one strategy's input 0, and each places a single member.
            fill.Set(0, line.Out(0).Single(), point.Out(0).Single());
            fill.SolveBehindSignIn();

            var region = Wall(fill.Out(0).Single());
            Assert.Equal(new[] { 1000.0, 2000 }, VerticalXs(region));
        }

        [Fact]
        public void BorderStrategiesPutAMemberOnEachEdgeTypedByItsDirection()
        {
            var border = new SimpleBorder_Component();
            border.Set(0, Library("T350"));
            border.SolveBehindSignIn();
            // Simple Border with T350 puts one member on each of the wall's four edges.
            Assert.Equal(4, Wall(border.Out(0).Single()).Members.Count);

            var similarity = new SimilarityToLoadDirectionStrategy_Component();
            // Feeds 0.5, S350 and T350 into inputs 0, 1 and 2.
            similarity.Set(0, 0.5);
            similarity.Set(1, Library("S350"));
            similarity.Set(2, Library("T350"));
            similarity.SolveBehindSignIn();
            var region = Wall(similarity.Out(0).Single());

            Assert.Equal(4, region.Members.Count);
            var s350 = Library("S350").Value.Id;
            Assert.Equal(new[] { 0.0, 3000 }, VerticalXs(region));
            // A member is vertical exactly when its type is S350. So the two side edges take S350
            // and the top and bottom take the other type.
            Assert.All(region.Members, m => Assert.Equal(Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 1e-6, m.MemberTypeId == s350));
        }

        [Fact]
        public void WallPanelizerCutsTheWallIntoPanelsAndTheTrussFillWorksPerPanel()
        {
            var panelizer = new WallPanelizerStrategy_Component();
            // The first library recipe, a panel width of 1000 and origin input 5 at (0, 0, 0). The
            // 3000 wall yields three solid faces.
            panelizer.Set(0, new GH_Recipe(TypeLibrary.Instance.Recipes.First()));
            panelizer.Set(1, 1000.0);
            panelizer.Set(2, new Vector3d(0, 1, 0));
            panelizer.Set(5, new Point3d(0, 0, 0));
            panelizer.SolveBehindSignIn();
            var truss = new CreateTrussFillStrategy_Component_Obsolete();
            // A truss fill with spacing 500 and S350 on input 2, run inside each panel.
            truss.Set(0, 500.0);
            truss.Set(2, Library("S350"));
            truss.SolveBehindSignIn();

            var region = Wall(panelizer.Out(0).Single(), truss.Out(0).Single());
            Assert.Equal(3, region.Extents.Faces.Count(f => !f.IsVoid));
            // Each 1000 wide panel takes two 500 bays: two diagonals and the vertical between them.
            Assert.Equal(9, region.Members.Count);
            // Truncating X / 1000 gives the panel each vertical lies in, for example 500 maps to
            // 0. The result 0, 1, 2 means one vertical in each panel.
            Assert.Equal(new[] { 0, 1, 2 }, VerticalXs(region).Select(x => (int)(x / 1000)));
        }

        [Fact]
        public void FarSideTwinMemberAddsAMemberBeyondEachPack()
        {
            var pack = new RenraNex.GH.Regions.Packs.EmptyPack();
            // An empty pack 100 wide, wrapped by Far Side Twin Member with a default MemberSetup,
            // then placed on the edges.
            pack.Set(0, 100.0);
            pack.SolveBehindSignIn();
            var twin = new FarSideTwinMember();
            twin.Set(0, pack.Out(0).Single());
            twin.Set(1, new GH_MemberSetup(new RenraNex.Regions.Utility.MemberSetup()));
            twin.SolveBehindSignIn();
            var onEdge = new RenraNex.GH.Regions.Edge.PackOnEdge();
            onEdge.Set(0, twin.Out(0).Single());
            onEdge.SolveBehindSignIn();

            var region = Wall(onEdge.Out(0).Single());
            // The side edges at 0 and 3000 give verticals at 0 + 100 and 3000 − 100. The members
            // on the horizontal edges are filtered out by VerticalXs.
            Assert.Equal(new[] { 100.0, 2900 }, VerticalXs(region));
        }
    }
}
