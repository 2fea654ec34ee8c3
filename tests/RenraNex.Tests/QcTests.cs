// Health checks: Dangling Ends run on a structure as Run Health Check does; Disengaged Rollers on a member list.
using RenraNex.Utility.QC.Assembly;
using STUDIO.Core.Geometry;
using Xunit;

namespace RenraNex.Tests
{
    public class QcTests
    {
        private static RenraNex.Structures.Structure ClosedFrame(params RenraNex.Members.Member[] extra)
        {
            Fixture.NewProject();
            var members = Fixture.ThreeMembers();
            members.Add(Fixture.Stud(0, 2400, 600, 2400, "D"));
            members.AddRange(extra);
            return Fixture.Build(members, connect: true);
        }

        [Fact]
        public void DanglingEndsFindsTheStudThatIsNotConnectedAtTheTop()
        {
            var structure = ClosedFrame(Fixture.Stud(300, 0, 300, 2000, "E"));

            var result = new DanglingEnds().Check(structure);

            Assert.False(result.Passed);
            var location = Assert.Single(result.Locations);
            Assert.Equal(0, location.DistanceTo(new Point3d(300, 0, 2000)), 3);
            Assert.Contains("E", result.Message);
        }

        [Fact]
        public void DanglingEndsPassesAClosedFrame()
        {
            var structure = ClosedFrame();
            Assert.Equal(4, structure.Connections.Count);
            Assert.True(new DanglingEnds().Check(structure).Passed);
        }

        [Fact]
        public void ConcernLengthsLimitWhichFreeSpansFail()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            // A free span inside the concern domain is not a failure; outside it, it is.
            Assert.True(new DanglingEnds { ConcernLengths = new List<Domain> { new Domain(0, 5000) } }.Check(structure).Passed);
            Assert.False(new DanglingEnds { ConcernLengths = new List<Domain> { new Domain(0, 100) } }.Check(structure).Passed);
        }

        [Fact]
        public void DisengagedRollersFindsCutOutsSpacedAtTheRollerSpacing()
        {
            Fixture.NewProject();
            var member = Fixture.Stud(0, 0, 0, 2048, "A");
            var notch = ((RenraNex.Stud.Machines.StudMachine)Fixture.S350.Machine).GetOperation("Notch");
            foreach (var at in new[] { 0.25, 0.375, 0.5 })
                member.Operations.Add(new RenraNex.Operations.Machine1dPunch(notch, at, RenraNex.Operations.OperationSource.User, Guid.Empty));
            // Notches 256 apart lie under three of six rollers 256 apart at once, leaving fewer than four engaged.
            Assert.False(new RenraNex.Stud.QC.WebRemovals.DisengagedRollers(6, 256, 4, 0).Check(new[] { member }).Passed);
        }
    }
}
