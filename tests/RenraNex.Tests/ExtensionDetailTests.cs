// Extension details as SFAddExtensionDetail runs it: extendable detail setups for a plane,
// one AddExtensionDetail command per structure in a composite, executed by the command manager.
using System.Diagnostics;
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.ConnectionTypes.Extendable;
using RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters;
using RenraNex.Stud.Functions.AddExtendableDetails;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using Xunit;

namespace RenraNex.Tests
{
    public class ExtensionDetailTests
    {
        /// <summary>The studs of Fixture.ThreeMembers rising to 2500, so the plane at z=2400 cuts a 100 piece off each top.</summary>
        private static Structure TallS1()
        {
            Fixture.NewProject();
            return Fixture.Build(new List<Member>
            {
                Fixture.Stud(0, 0, 0, 2500, "A"), Fixture.Stud(600, 0, 600, 2500, "B"), Fixture.Stud(0, 0, 600, 0, "C"),
            }, connect: true);
        }

        /// <summary>As the command does: the project's extendable connection type (taken in from the library
        /// as a value list does) and a rib member type, split at the plane z=2400.</summary>
        private static Structure AddExtensionDetail(Structure s1, StudExtendableAxisAdjuster adjuster)
        {
            RenraNexProject.ActiveProject.AddAsset<IConnectionType>(Fixture.Library.ConnectionTypes.First(t => t.Name == "Stud Extendable"));
            var extendable = RenraNexProject.ActiveProject.ConnectionTypes.OfType<StudExtendableConnectionType>().First();
            var rib = RenraNexProject.ActiveProject.MemberTypes.OfType<StudMemberType>().First(t => t.Section == StudSection.R);
            var plane = new PlaneMemberIntersector(new Plane(new Point3d(0, 0, 2400), new Vector3d(0, 0, 1)));
            var setups = new List<ExtendableDetailSetup> { new ExtendableDetailSetup(extendable, rib, plane, new TrueCondition<Member>(), adjuster, false) };

            Assert.True(CommandManager.Instance.Execute(new CompositeCommand(new List<ICommand> { new AddExtensionDetail(s1.Id, setups) })));
            return RenraNexProject.ActiveProject.Structures.First(s => s.Id == s1.Id);
        }

        [Fact]
        public void SetLengthMakesEachRibPiece150LongReachingBackIntoTheStud()
        {
            var watch = Stopwatch.StartNew();
            var result = AddExtensionDetail(TallS1(), new SetLength(150));
            Assert.True(watch.Elapsed.TotalSeconds < 30, $"took {watch.Elapsed}");

            var ribs = result.Members.Where(m => m.Name.EndsWith(".R")).OrderBy(m => m.Axis.Start.X).ToList();
            Assert.Equal(2, ribs.Count);
            Assert.All(ribs, r => Assert.Equal("R350", r.MemberType.Name));
            Assert.All(ribs, r => Assert.Equal(150, r.Axis.Analytical.Length, 6));
            // The far end stays at the top; the joint end moves 50 down into the lower stud.
            Assert.All(ribs, r => Assert.Equal(2350, Math.Min(r.Axis.Start.Z, r.Axis.End.Z), 6));
            Assert.Equal(2, result.Connections.Count(c => c.ConnectionType is StudExtendableConnectionType));
            Assert.Equal(2, result.Connections.Count(c => c.ConnectionTypeId == Fixture.InPlane.Id));
        }

        [Fact]
        public void SetOverlapRegeneratesWithTheRibOverlappingTheStud()
        {
            var result = AddExtensionDetail(TallS1(), new SetOverlap(150));

            var ribs = result.Members.Where(m => m.Name.EndsWith(".R")).ToList();
            Assert.All(ribs, r => Assert.Equal(250, r.Axis.Analytical.Length, 6));
            Assert.Equal(2, result.Connections.Count(c => c.ConnectionType is StudExtendableConnectionType));
            // The solver found the layout: the rib keeps the stud's normal, in the wall.
            Assert.All(ribs, r => Assert.Equal(1, r.Axis.Segments[0].Normal.X, 6));
            Assert.True(result.Regenerate());
        }

        [Fact]
        public void SetLengthShorterThanThePieceCutsItBackFromTheJointAndDropsTheConnection()
        {
            // The adjuster moves the joint end: a 1200 piece set to 150 keeps its top and leaves the joint.
            Fixture.NewProject();
            var s1 = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            RenraNexProject.ActiveProject.AddAsset<IConnectionType>(Fixture.Library.ConnectionTypes.First(t => t.Name == "Stud Extendable"));
            var extendable = RenraNexProject.ActiveProject.ConnectionTypes.OfType<StudExtendableConnectionType>().First();
            var rib = RenraNexProject.ActiveProject.MemberTypes.OfType<StudMemberType>().First(t => t.Section == StudSection.R);
            var setup = new ExtendableDetailSetup(extendable, rib, new PlaneMemberIntersector(new Plane(new Point3d(0, 0, 1200), new Vector3d(0, 0, 1))), new TrueCondition<Member>(), new SetLength(150), false);

            new AddExtendableDetail(new[] { setup }).Apply(s1);

            var ribs = s1.Members.Where(m => m.Name.EndsWith(".R")).ToList();
            Assert.All(ribs, r => Assert.Equal(2250, r.Axis.Start.Z, 6));
            Assert.DoesNotContain(s1.Connections, c => c.ConnectionType is StudExtendableConnectionType);
        }

        [Fact]
        public void APointOperationOnTheExtendableTypePunchesATrackJoinedToItsRibPiece()
        {
            // The extendable type takes a U track with an R piece as it does a C stud; a dimple at the
            // overlap start lands on the track's cut end.
            Fixture.NewProject();
            var track = RenraNexProject.ActiveProject.MemberTypes.First(t => t.Name == "T350");
            var members = new List<Member> { Fixture.Stud(0, 0, 0, 2500, "A") };
            members[0].MemberTypeId = track.Id;
            var s1 = Fixture.Build(members, connect: false);
            RenraNexProject.ActiveProject.AddAsset<IConnectionType>(Fixture.Library.ConnectionTypes.First(t => t.Name == "Stud Extendable"));
            var extendable = RenraNexProject.ActiveProject.ConnectionTypes.OfType<StudExtendableConnectionType>().First();
            extendable.UserDetails.Add(new StudExtendablePointOperation("Dimple", StudExtendablePoint.OverlapStart, 0));
            var rib = RenraNexProject.ActiveProject.MemberTypes.OfType<StudMemberType>().First(t => t.Section == StudSection.R);
            var setup = new ExtendableDetailSetup(extendable, rib, new PlaneMemberIntersector(new Plane(new Point3d(0, 0, 2400), new Vector3d(0, 0, 1))), new TrueCondition<Member>(), new SetLength(150), false);

            new AddExtendableDetail(new[] { setup }).Apply(s1);

            var lower = s1.Members.Single(m => m.MemberType == track);
            var dimple = Assert.Single(lower.Operations.OfType<Machine1dPunch>(), o => o.Name == "Dimple");
            Assert.Equal(2400, lower.Axis.PointAtParameter(dimple.Location).Z, 3);
        }
    }
}
