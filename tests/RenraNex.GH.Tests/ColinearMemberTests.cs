// Colinear members in regions and structures, through the components behind the sign-in check: pieces on one
// line merge in a region, and two studs on one line get no in-plane connection.
using Grasshopper.Kernel.Types;
using RenraNex.GH.Geometry.PSubs;
using RenraNex.GH.Geometry.RayGenerators.Generic;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Members;
using RenraNex.GH.Regions.Edge;
using RenraNex.GH.Regions.Face;
using RenraNex.GH.Regions.Main;
using RenraNex.GH.Regions.Modifiers;
using RenraNex.GH.Regions.Packs;
using RenraNex.GH.Structures.Main;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions;
using RenraNex.Structures;
using Rhino.Geometry;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class ColinearMemberTests
    {
        internal static Region Region(IGH_Goo outline, params IGH_Goo[] strategies)
        {
            var recipe = new CreateRecipe();
            recipe.Set(0, strategies);
            recipe.SolveBehindSignIn();
            var region = new CreateRegion();
            region.Set(0, outline);
            region.Set(1, recipe.Out(0).Single());
            region.SolveBehindSignIn();
            Assert.Empty(region.Errors());
            return (Region)region.Out(0).Single().ScriptVariable();
        }

        internal static IGH_Goo Setup(IGH_Goo modifier)
        {
            var setup = new CreateMemberSetup();
            setup.Set(1, new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350")));
            if (modifier != null) setup.Set(6, modifier);
            setup.SolveBehindSignIn();
            return setup.Out(0).Single();
        }

        internal static IGH_Goo Ray(Point3d origin, Vector3d direction)
        {
            var ray = new Explicit3d_Component();
            ray.Set(0, origin);
            ray.Set(1, direction);
            ray.SolveBehindSignIn();
            return ray.Out(0).Single();
        }

        private static List<Member> Horizontal(Region region) => region.Members.Where(m => Math.Abs(m.Axis.Start.Y - m.Axis.End.Y) < 1e-6).ToList();

        private static List<Member> Vertical(Region region) => region.Members.Where(m => Math.Abs(m.Axis.Start.X - m.Axis.End.X) < 1e-6).OrderBy(m => m.Axis.Start.X).ToList();

        [Fact]
        public void ColinearPiecesInARegionMergeIntoOneMember()
        {
            // A pack on a ray cuts the bottom and top edges into three pieces each.
            var pack = new BoxPack();
            pack.Set(0, Setup(null));
            pack.SolveBehindSignIn();
            var packOnRay = new PackOnRay_Component();
            packOnRay.Set(0, pack.Out(0).Single());
            packOnRay.Set(1, Ray(new Point3d(1500, 0, 0), new Vector3d(0, 1, 0)));
            packOnRay.SolveBehindSignIn();
            var onEdge = new MemberOnEdge();
            onEdge.SolveBehindSignIn();

            var packed = Region(JobTests.WallPSub(3000, 2400), packOnRay.Out(0).Single(), onEdge.Out(0).Single());
            // The box pack's two members, one member on each side of the pack face, on the two ends,
            // and one each along the bottom and the top.
            Assert.Equal(8, packed.Members.Count);
            Assert.Equal(2, Horizontal(packed).Count);

            // A nogging added as an edge splits the fill's studs, which merge again into full-height studs.
            var axisAsEdge = new AddAxisAsEdge_Component();
            axisAsEdge.SolveBehindSignIn();
            var nogging = new MembersOnRays_Component();
            nogging.Set(0, Ray(new Point3d(0, 1200, 0), new Vector3d(1, 0, 0)));
            nogging.Set(2, Setup(axisAsEdge.Out(0).Single()));
            nogging.SolveBehindSignIn();
            var fill = new WallFill_Component();
            fill.Set(0, 600.0);
            fill.Set(1, new Point3d(0, 0, 0));
            fill.SolveBehindSignIn();

            var filled = Region(JobTests.WallPSub(3000, 2400), nogging.Out(0).Single(), fill.Out(0).Single());
            Assert.Equal(1200, Horizontal(filled).Single().Axis.Start.Y, 6);
            Assert.Equal(new[] { 600.0, 1200, 1800, 2400 }, Vertical(filled).Select(m => m.Axis.Start.X));
            Assert.All(Vertical(filled), m => Assert.Equal(2400, m.Length, 6));
            Assert.Equal(4, filled.Connections.Count);
        }

        [Fact]
        public void ColinearMembersKeptApartGetNoInPlaneConnection()
        {
            // The outline's bottom edge is given in two pieces and Prevent Join keeps them two members.
            var psub = new CreatePSub_Component();
            psub.Set(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(1500, 0, 0)), new LineCurve(new Point3d(1500, 0, 0), new Point3d(3000, 0, 0)),
                new LineCurve(new Point3d(3000, 0, 0), new Point3d(3000, 2400, 0)), new LineCurve(new Point3d(3000, 2400, 0), new Point3d(0, 2400, 0)),
                new LineCurve(new Point3d(0, 2400, 0), new Point3d(0, 0, 0)));
            psub.Set(1, Plane.WorldXY);
            psub.SolveBehindSignIn();
            var preventJoin = new PreventJoin_Component();
            preventJoin.SolveBehindSignIn();
            var onEdge = new MemberOnEdge();
            onEdge.Set(0, Setup(preventJoin.Out(0).Single()));
            onEdge.SolveBehindSignIn();

            var region = Region(psub.Out(0).Single(), onEdge.Out(0).Single());
            Assert.Equal(3, Horizontal(region).Count);
            Assert.Equal(4, region.Connections.Count);

            // Two studs on one line, end to end and overlapping.
            foreach (var (firstEnd, secondStart) in new[] { (1200.0, 1200.0), (1500.0, 900.0) })
            {
                var members = new CreateMember_Component();
                members.Set(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(0, 0, firstEnd)), new LineCurve(new Point3d(0, 0, secondStart), new Point3d(0, 0, 2400)));
                members.Set(2, new Vector3d(0, -1, 0));
                members.Set(3, Stud350);
                members.SolveBehindSignIn();
                var create = new CreateStructure_Component();
                create.Set(0, members.Out(0).ToArray());
                create.Set(2, Stud350);
                create.SolveBehindSignIn();

                var structure = create.Out<Structure>(0).Single();
                Assert.Equal(2, structure.Members.Count);
                Assert.Empty(structure.Connections);
            }
        }
    }
}
