// Solve Structure, joined from RenraNexGH's Dev components, behind the sign-in check.
using Grasshopper.Kernel.Types;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNexGH.Dev;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class JoinedSolveStructureTests
    {
        [Fact]
        public void SolveStructureSolvesTheMembersAndOutputsEachSearchStep()
        {
            RenraNexProject.OpenNew();
            var solve = new SolveStructure();
            solve.Set(0, MemberStructureJobTests.Members().ToArray());
            solve.Set(2, Stud350);
            solve.Set(5, "Solved");
            solve.SolveBehindSignIn();

            var structure = solve.Out<Structure>(0).Single();
            Assert.Equal("Solved", structure.Name);
            Assert.All(structure.Members, m => Assert.Equal("S350", m.MemberType.Name));
            Assert.Equal(new[] { "Stud In Plane", "Stud In Plane" }, structure.Connections.Select(c => c.ConnectionType.Name));

            // Each step lists the 14 variables: per member its normal, type and X/Y justification, per connection its type.
            var variables = solve.Params.Output[1].VolatileData;
            var domains = solve.Params.Output[2].VolatileData;
            var assigned = solve.Params.Output[3].VolatileData;
            int last = assigned.Paths.Max(p => p[0]);
            Assert.Equal(14 * (last + 1), assigned.PathCount);
            var final = assigned.Paths.Where(p => p[0] == last).ToList();
            Assert.All(final, p => Assert.True(((GH_Boolean)assigned.get_Branch(p)[0]).Value));
            // In the last step each normal variable holds the normal its solved member carries.
            var normals = final.Where(p => domains.get_Branch(p)[0] is GH_Vector).ToList();
            Assert.Equal(3, normals.Count);
            foreach (var p in normals)
            {
                var n = ((GH_Vector)domains.get_Branch(p)[0]).Value;
                var solved = structure.Members[((GH_Guid)variables.get_Branch(p)[0]).Value].Axis.Segments[0].Normal;
                Assert.Equal(new[] { solved.X, solved.Y, solved.Z }, new[] { n.X, n.Y, n.Z });
            }
        }
    }
}
