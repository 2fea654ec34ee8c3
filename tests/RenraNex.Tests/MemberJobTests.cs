// Machining operations, naming and member filters on the three-member wall structure, applied as the
// change components do: duplicate, apply, regenerate.
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Operations;
using RenraNex.Structures;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using Xunit;
using MemberConditions = RenraNex.Conditions.Members;

namespace RenraNex.Tests
{
    /// <summary>
    /// Each test builds the three-member wall and, where it changes it, uses Fixture.Apply, which
    /// works on a regenerated duplicate.
    /// </summary>
    public class MemberJobTests
    {
        [Fact]
        public void AServiceHoleWhereALineCrossesTheStudsGivesOneOperationPerStud()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            // The line at height 1200 runs from x=-100 to 700, so it crosses studs A (x=0) and B
            // (x=600) but never reaches plate C at z=0.
            var line = new Line(new Point3d(-100, 0, 1200), new Point3d(700, 0, 1200));
            // The intersector decides where each punch lands; the location 0 given here is
            // replaced by where the line crosses the member.
            var add = new AddOperation(new Machine1dPunch("SERVICE", 0, OperationSource.User, Guid.Empty), new CurveMemberIntersector(line), 0.01);

            var result = Fixture.Apply(structure, new MembersProxy(add));

            foreach (var name in new[] { "A", "B" })
            {
                var member = result.Members.Single(m => m.Name == name);
                var service = Assert.Single(member.Operations.OfType<Machine1dPunch>(), o => o.Name == "SERVICE");
                Assert.Equal("SERVICE_HOLE", service.Type.FabricationName);
                // Evaluating the member axis at the operation's location gives back the height
                // where the line crossed.
                Assert.Equal(1200, member.Axis.PointAtParameter(service.Location).Z, 3);
            }
            // The plate is not crossed, so it gets no service hole.
            Assert.DoesNotContain(result.Members.Single(m => m.Name == "C").Operations, o => o.Name == "SERVICE");
        }

        [Fact]
        public void SortedNamingNamesTheMembersWithThePrefixAlongTheDirection()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            Assert.NotEmpty(structure.Assemblies);
            // Members are named with the prefix W and sorted along the first direction, (1, 0).
            var setup = new SortedNamingSetup(new TrueCondition<RenraNex.Members.Member>(), "W", new Vector2d(1, 0), new Vector2d(0, -1), false);

            var result = Fixture.Apply(structure, new AssembliesProxy(new NamingScheme(new[] { setup })));

            // The names are sorted before comparing, so this checks only that W1 to W3 are used,
            // not which member got which name.
            Assert.Equal(new[] { "W1", "W2", "W3" }, result.Members.Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void FilterByAlignmentKeepsTheTwoVerticalStuds()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            var vertical = new MemberConditions.IsAlignedWithDirection(new Vector3d(0, 0, 1), true);
            // Studs A and B run along Z, so they pass; plate C runs along X, so it is filtered
            // out.
            Assert.Equal(new[] { "A", "B" }, structure.Members.Where(vertical.Check).Select(m => m.Name).OrderBy(n => n));
        }
    }
}
