// The side of a region edge, an opening's edge or a pack's band the members' sections lie on, at the member setup's
// default Y justification (Bottom), through the components behind the sign-in check.
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Regions.Edge;
using RenraNex.GH.Regions.Face;
using RenraNex.GH.Regions.Packs;
using RenraNex.Regions;
using Rhino.Geometry;
using Xunit;
using static RenraNex.GH.Tests.ColinearMemberTests;

namespace RenraNex.GH.Tests
{
    public class MemberSideTests
    {
        private static STUDIO.Core.Geometry.Box Box(RenraNex.Members.Member m) => m.GetBoundingBox(STUDIO.Core.Geometry.Plane.XY);

        private static Region PackedAtMidHeight(GH_Component pack)
        {
            pack.SolveBehindSignIn();
            var onRay = new PackOnRay_Component();
            onRay.Set(0, pack.Out(0).Single());
            onRay.Set(1, Ray(new Point3d(0, 1200, 0), new Vector3d(1, 0, 0)));
            onRay.Set(2, 0.5);
            onRay.SolveBehindSignIn();
            return Region(JobTests.WallPSub(3000, 2400), onRay.Out(0).Single());
        }

        [Fact]
        public void EdgeMembersAndWallFillFrameInsideTheOutlineAndOutsideTheWindow()
        {
            PolylineCurve Rectangle(double x0, double y0, double x1, double y1) => new Polyline(new[]
                { new Point3d(x0, y0, 0), new Point3d(x1, y0, 0), new Point3d(x1, y1, 0), new Point3d(x0, y1, 0), new Point3d(x0, y0, 0) }).ToPolylineCurve();
            var wall = Brep.CreatePlanarBreps(new Curve[] { Rectangle(0, 0, 3000, 2400), Rectangle(1050, 600, 1950, 1800) }, 0.001).Single();
            var edges = new MemberOnEdge();
            edges.Set(0, Setup(null));
            edges.SolveBehindSignIn();
            var fill = new WallFill_Component();
            fill.Set(0, 600.0);
            fill.Set(2, Setup(null));
            fill.SolveBehindSignIn();

            var members = Region(new GH_Brep(wall), edges.Out(0).Single(), fill.Out(0).Single()).Members;
            Assert.All(members.Select(Box), b => Assert.True(b.X.Min > -0.01 && b.X.Max < 3000.01 && b.Y.Min > -0.01 && b.Y.Max < 2400.01));
            Assert.All(members.Select(Box), b => Assert.True(b.X.Max < 1050.01 || b.X.Min > 1949.99 || b.Y.Max < 600.01 || b.Y.Min > 1799.99));
            Assert.Equal(2, members.Count(m => m.Axis.Start.Y == m.Axis.End.Y && Math.Abs(m.Length - 3000) < 0.01));
            // The jambs' webs lie on the opening's edges; they run over the header and the sill.
            Assert.Equal(new[] { 1050.0, 1950 }, members.Where(m => Math.Abs(m.Length - 1282.6) < 0.01).Select(m => Math.Round(m.Axis.Start.X, 2)).OrderBy(x => x));
            Assert.Equal(2, members.Count(m => Math.Abs(m.Length - 982.6) < 0.01));
        }

        [Fact]
        public void BoxPackMembersLieOnTheBandsCentreLine()
        {
            var pack = new BoxPack();
            pack.Set(0, Setup(null));
            var members = PackedAtMidHeight(pack).Members;

            // Band 1154.46..1245.54: the closing members, 88.9 deep, sit in its middle.
            Assert.Equal(2, members.Count);
            Assert.All(members.Select(Box), b => Assert.Equal((1155.55, 1244.45), (Math.Round(b.Y.Min, 2), Math.Round(b.Y.Max, 2))));
        }

        [Fact]
        public void StackedPackPutsItsFirstMemberInTheBandAndItsLastBeyondIt()
        {
            var pack = new StackedMembersPack();
            pack.Set(0, Setup(null), Setup(null));
            pack.Set(1, 20.0);
            var members = PackedAtMidHeight(pack).Members;

            // Band 1169.35..1230.65 (one member and the gap): the first member on side A inside it, the last beyond side B.
            Assert.Equal(new[] { (1128.05, 1169.35), (1189.35, 1230.65) }, members.Select(Box).Select(b => (Math.Round(b.Y.Min, 2), Math.Round(b.Y.Max, 2))).OrderBy(y => y));
        }
    }
}
