// Health checks: Dangling Ends run on a structure as Run Health Check does.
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
    }
}
