// Components whose solve lost an input: optional defaults that never applied, a tolerance never handed on,
// face strategies read from a slot past the pack's last input.
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Drawing.Draw;
using RenraNex.GH.Obsolete;
using RenraNex.Projects;
using RenraNex.Structures;
using Rhino.Geometry;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class DroppedInputTests
    {
        [Fact]
        public void DimensionsWithoutDimGeneratorOrDirectionDrawTicksAlongX()
        {
            RenraNexProject.OpenNew();
            var dims = new RenraNex.GH.Drawing.Generic.Dimensions_Component();
            dims.Set(0, new[] { 0, 600, 1200 }.Select(x =>
            {
                var point = new RenraNex.GH.Drawing.Points.Generic.Explicit3d_Component();
                point.Set(0, new Point3d(x, 0, 0));
                point.SolveBehindSignIn();
                return point.Out(0).Single();
            }).ToArray());
            dims.SolveBehindSignIn();

            var draw = new Draw_Component();
            draw.Set(0, new GH_Member(Structure().Members.First()));
            draw.Set(1, Assert.Single(dims.Out(0)));
            draw.Set(2, new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis));
            draw.SolveBehindSignIn();

            var drawing = (STUDIO.Core.Drawings.Drawing)draw.Out(0).Single().ScriptVariable();
            var texts = drawing.Elements.SelectMany(e => e.Geometry).OfType<STUDIO.Core.Geometry.Text2d>().ToList();
            Assert.Equal(new[] { 300.0, 900 }, texts.Select(t => Math.Round(t.Frame.Origin.X, 6)));
            Assert.All(texts, t => Assert.StartsWith("600", t.Content));
        }

        [Fact]
        public void ObsoleteAddStudOperationsIntersectsWithinTheGivenTolerance()
        {
            RenraNexProject.OpenNew();
            var add = new AddStudOperations_Component_OBSOLETE();
            add.Set(0, new GH_Structure(Structure()));
            // Across both studs at 1200, passing 5 in front of their axes.
            add.Set(1, new GH_Line(new Line(new Point3d(-100, 5, 1200), new Point3d(700, 5, 1200))));
            add.Set(2, "Dimple");
            add.Set(3, 10.0);
            add.SolveBehindSignIn();

            var members = add.Out<Structure>(0).Single().Members.ToList();
            Assert.Equal(new[] { 1, 1, 0 }, members.Select(m => m.Operations.Count));
            Assert.Equal(1200, members[0].Axis.PointAtParameter(members[0].Operations.Single().Location).Z, 6);
        }

        [Fact]
        public void PackFaceStrategiesWrapThePack()
        {
            var pack = new RenraNex.GH.Regions.Packs.EmptyPack();
            for (int i = 1; i <= 6; i++) pack.Params.RegisterInputParam(pack.CreateParameter(GH_ParameterSide.Input, i), i);
            var strategy = new RenraNex.Regions.Strategies.Face.ParallelMembers();
            pack.Set(6, new GH_FaceStrategy(strategy));
            pack.SolveBehindSignIn();

            var face = Assert.IsType<RenraNex.Regions.Strategies.Packs.Decorators.FaceDecorator>(pack.Out(0).Single().ScriptVariable());
            Assert.Same(strategy, face.Strategies.Single());
        }
    }
}
