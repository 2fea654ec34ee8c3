// Create / Deconstruct HSS Member Type and Merge Regions: one job each through the components, behind the sign-in check.
using RenraNex.GH.Core.Params;
using RenraNex.GH.Geometry.PSubs;
using RenraNex.GH.Members;
using RenraNex.GH.Regions.Main;
using RenraNex.Regions;
using RenraNex.Structures;
using RenraNexGH.Members;
using RenraNexGH.Regions;
using Rhino.Geometry;
using Xunit;

namespace RenraNex.GH.Tests
{
    public class HssAndMergeRegionsJobTests
    {
        [Fact]
        public void HssMemberTypeRoundTripsThroughDeconstruct()
        {
            var create = new CreateHSSMemberType_Component();
            // The name goes into input 0 and three numbers into inputs 1 to 3; the deconstruct
            // side is expected to give them back at outputs 0 to 3 in the same order.
            create.Set(0, "HSS1");
            create.Set(1, 50.0);
            create.Set(2, 40.0);
            create.Set(3, 3.0);
            create.SolveBehindSignIn();
            var deconstruct = new DeconstructHSSMemberType_Component();
            deconstruct.Set(0, create.Out(0).Single());
            deconstruct.SolveBehindSignIn();

            Assert.Equal("HSS1", deconstruct.Out<string>(0).Single());
            // Outputs 1, 2 and 3 are each read as one double and compared, as a sequence, with the
            // 50, 40 and 3 set above.
            Assert.Equal(new[] { 50.0, 40, 3 }, new[] { 1, 2, 3 }.Select(i => deconstruct.Out<double>(i).Single()));
        }

        /// <summary>
        /// Builds a region of a rectangle from x0 to x1 and from y 0 to 2400 on world XY: four
        /// closed edge lines become a PSub, and CreateRegion gets only that PSub.
        /// </summary>
        private static Region Panel(double x0, double x1)
        {
            var psub = new CreatePSub_Component();
            psub.Set(0, new LineCurve(new Point3d(x0, 0, 0), new Point3d(x1, 0, 0)), new LineCurve(new Point3d(x1, 0, 0), new Point3d(x1, 2400, 0)),
                new LineCurve(new Point3d(x1, 2400, 0), new Point3d(x0, 2400, 0)), new LineCurve(new Point3d(x0, 2400, 0), new Point3d(x0, 0, 0)));
            psub.Set(1, Plane.WorldXY);
            psub.SolveBehindSignIn();
            var region = new CreateRegion();
            region.Set(0, psub.Out(0).Single());
            region.SolveBehindSignIn();
            // ScriptVariable unwraps the Grasshopper goo into the Region value itself.
            return (Region)region.Out(0).Single().ScriptVariable();
        }

        [Fact]
        public void MergeRegionsMakesOneStructureOfBothRegionsMembers()
        {
            // Two panels of a wall, apart, so no members touch and none merge.
            var left = Panel(0, 3000);
            // Runs from x 3500 to 6500, leaving a 500 gap after the left panel's edge at x 3000.
            var right = Panel(3500, 6500);
            var merge = new MergeRegions_Component();
            merge.Set(0, "W1");
            // Both regions go into input 1 as one list.
            merge.Set(1, new GH_Region(left), new GH_Region(right));
            merge.SolveBehindSignIn();

            var structure = merge.Out<Structure>(0).Single();
            Assert.Equal("W1", structure.Name);
            // Ids are sorted on both sides, so order doesn't count but every id of both regions
            // must appear exactly once, with none added or lost.
            Assert.Equal(left.Members.Select(m => m.Id).Concat(right.Members.Select(m => m.Id)).OrderBy(id => id), structure.Members.Select(m => m.Id).OrderBy(id => id));
        }
    }
}
