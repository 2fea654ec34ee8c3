// SFAddOperationsOnCurves' job (behind the sign-in check): the AddOperations it builds from picked curves, with the
// two-argument AddOperation (tolerance 0), through the plug-in's design service.
using RenraNex.Changes.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using Rhino.Commands;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class OperationsOnCurvesTests
    {
        [Fact]
        public void ALineAcrossTheStudsMakesAHoleInEachAtAnyHeight()
        {
            // Starts from a new document, which brings a new project, so the active project holds
            // only the wall built next.
            Wall.NewDocument();
            var wall = JoinedMemberAndMeshTests.BuildOnAMachine();
            var service = wall.Members.First().MemberType.GetOperationPrototypes().Single(o => o.Name == "SERVICE");
            // Two horizontal lines at heights 1200 and 900, each running from x -100 to 700,
            // become one AddOperation apiece, both using the member type's SERVICE prototype.
            var adds = new[] { 1200.0, 900 }
                .Select(z => new AddOperation(service, new CurveMemberIntersector(new LineCurve(new Point3d(-100, 0, z), new Point3d(700, 0, z)).ToStudioCurve())))
                .ToList();

            // Design hands the AddOperations to the plug-in inside a Rhino command, so the result
            // checked is that command's result.
            Assert.Equal(Result.Success, RhinoSession.Design(new RenraNex.Commands.Structures.AddOperations(wall.Id, adds)));

            // Studs are the members whose axis keeps the same X from start to end, and with two
            // lines each stud must carry two SERVICE operations.
            var studs = RenraNex.Projects.RenraNexProject.ActiveProject.Structures.Single().Members.Where(m => m.Axis.Start.X == m.Axis.End.X);
            Assert.All(studs, m => Assert.Equal(2, m.Operations.Count(o => o.Name == "SERVICE")));
        }
    }
}
