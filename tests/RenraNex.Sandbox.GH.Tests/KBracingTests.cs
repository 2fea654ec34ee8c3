using RenraNex.GH.Tests;
using RenraNex.GH.Core.Params;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Sandbox.GH.Mellafen.Components;
using RenraNex.Stud.ConnectionTypes.InPlane;
using RenraNex.Structures;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Units;
using STUDIO.GH.Params;
using Xunit;
using static RenraNex.Sandbox.GH.Tests.JobTests;
using StudioLine = STUDIO.Core.Geometry.Line;
using StudioPoint = STUDIO.Core.Geometry.Point3d;
using StudioVector = STUDIO.Core.Geometry.Vector3d;

namespace RenraNex.Sandbox.GH.Tests
{
    /// <summary>Add K Bracing on a wall frame, solved by the host.</summary>
    public class KBracingTests
    {
        /// <summary>An 1800 x 2400 frame braced at the given bay points.</summary>
        private static (Structure Frame, Structure Braced) Brace(params Point3d[] bayPoints)
        {
            // An 1800 x 2400 frame: bottom, mid and top rails, studs every 600 that the in-plane joints trim into the rails.
            var type = S350();
            var inPlane = new StudInPlaneConnectionType { Id = Guid.NewGuid(), Name = "Stud In Plane", LengthUnits = LengthUnits.Millimeters, AxisAdjuster = new StudInPlaneAxisAdjuster(12.7, 1.6, 0.01), OverridePriority = true };
            RenraNexProject.ActiveProject.AddAsset<IMemberType>(type);
            RenraNexProject.ActiveProject.AddAsset<IConnectionType>(inPlane);
            var builder = new StructureBuilder();
            builder.AddMembers(new[] { 0.0, 1200, 2400 }.Select(z => new Member(new StudioLine(new StudioPoint(0, 0, z), new StudioPoint(1800, 0, z)), "Rail", new StudioVector(0, 0, 1)) { MemberType = type, YJustification = YJustification.Bottom }));
            builder.AddMembers(new[] { 0.0, 600, 1200, 1800 }.Select(x => new Member(new StudioLine(new StudioPoint(x, 0, 0), new StudioPoint(x, 0, 2400)), "Stud", new StudioVector(1, 0, 0)) { MemberType = type, YJustification = YJustification.Bottom, Priority = 10 }));
            builder.AddMemberTypes(new[] { type });
            builder.AddConnectionType(inPlane);
            var frame = builder.GetStructure();

            var bracing = new AddKBracing_Component();
            bracing.Set("Structure", new GH_Structure(frame));
            bracing.Set("Points", bayPoints.Cast<object>().ToArray());
            bracing.Set("Member Type", new GH_MemberType(type));
            bracing.Solve();

            Assert.Empty(bracing.Errors());
            return (frame, ((GH_Structure)bracing.Out("Structure").Single()).Value);
        }

        [Fact]
        public void KBracingBetweenTwoInteriorStudsGivesBothDiagonals()
        {
            var (frame, braced) = Brace(new Point3d(900, 0, 600));
            Assert.Equal(2.69, frame.Members.First(m => m.Name == "Stud").Axis.Start.Z, 6);
            var diagonals = braced.Members.Where(m => m.Priority == 20).OrderBy(m => m.Axis.PointAtParameter(0.5).Z).ToList();
            // Bottom rail to the mid rail's lower half, and its upper half to the top rail.
            Assert.Equal(2, diagonals.Count);
            Assert.True(diagonals[0].Axis.PointAtParameter(0.5).Z < 1200 && diagonals[1].Axis.PointAtParameter(0.5).Z > 1200);
        }

        [Fact]
        public void KBracingInTwoBaysSplitsTheRailTheyShareOnce()
        {
            var (_, braced) = Brace(new Point3d(300, 0, 600), new Point3d(900, 0, 600));

            Assert.Equal(4, braced.Members.Count(m => m.Priority == 20));
            // The mid rail and one copy of it, not one copy a bay.
            Assert.Equal(2, braced.Members.Count(m => m.Name == "Rail" && Math.Abs(m.Axis.PointAtParameter(0.5).Z - 1200) < 100));
        }
    }
}
