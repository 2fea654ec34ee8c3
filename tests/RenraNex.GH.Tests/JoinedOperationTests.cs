// Operation and type components joined from RenraNexGH, each behind the sign-in check.
using RenraNex.GH.Core.Params;
using RenraNex.GH.Members;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using RenraNexGH.Members;
using Rhino.Geometry;
using Xunit;
using static RenraNex.GH.Tests.MemberStructureJobTests;

namespace RenraNex.GH.Tests
{
    public class JoinedOperationTests
    {
        /// <summary>A vertical 2400 stud of the library's S350, whose machine knows the "Dimple" punch.</summary>
        private static GH_Member Stud()
        {
            // Only inputs 0, 2 and 3 are set. First throws if the library has no type named S350.
            var create = new CreateMember_Component();
            create.Set(0, WallLines[0]);
            create.Set(2, new Vector3d(0, -1, 0));
            create.Set(3, new GH_MemberType(TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350")));
            create.SolveBehindSignIn();
            return (GH_Member)create.Out(0).Single();
        }

        /// <summary>Heights of a stud's operations (the studs stand on the world Z axis).</summary>
        private static double[] Heights(Member member) => member.Operations.Select(o => Math.Round(member.Axis.PointAtParameter(o.Location).Z, 6)).OrderBy(z => z).ToArray();

        [Fact]
        public void OperationsOnCurvesPlanesAndPointsGoWhereTheyMeetTheStud()
        {
            // Gives the test a freshly opened active project.
            RenraNexProject.OpenNew();
            var onCurves = new AddStudOperationsOnCurves_Component();
            onCurves.Set(0, Stud());
            // Both curves lie horizontally in the stud's plane at Z 600 and Z 1800, and they cross
            // the stud axis standing on Z. The expected heights are therefore 600 and 1800.
            onCurves.Set(1, new LineCurve(new Point3d(-100, 0, 600), new Point3d(100, 0, 600)), new LineCurve(new Point3d(-100, 0, 1800), new Point3d(100, 0, 1800)));
            onCurves.Set(2, "Dimple");
            onCurves.SolveBehindSignIn();
            var member = onCurves.Out<Member>(0).Single();
            Assert.Equal(new[] { 600.0, 1800 }, Heights(member));
            Assert.All(member.Operations, o => Assert.Equal("Dimple", ((Machine1dPunch)o).Type.Name));

            var onPlanes = new AddStudOperationsOnPlanes_Component();
            onPlanes.Set(0, new GH_Member(member));
            // The plane at Z 1200 with a Z normal crosses the stud. The plane at X 500 with an X
            // normal is parallel to the axis at X 0 and never meets it. So only one dimple is
            // added, which gives 600, 1200 and 1800.
            onPlanes.Set(1, new Plane(new Point3d(0, 0, 1200), Vector3d.ZAxis), new Plane(new Point3d(500, 0, 0), Vector3d.XAxis));
            onPlanes.Set(2, "Dimple");
            onPlanes.SolveBehindSignIn();
            Assert.Equal(new[] { 600.0, 1200, 1800 }, Heights(onPlanes.Out<Member>(0).Single()));
            // The member passed in still has its two operations. The plane component therefore put
            // the third one on the member it outputs, not on its input.
            Assert.Equal(2, member.Operations.Count);

            // Add Stud Operations pairs points with types, the shorter list repeating its last item.
            var atPoints = new AddStudOperations_Component();
            atPoints.Set(0, new GH_Member(member));
            // One point against two operation types: the point list repeats, so both operations go
            // at the same place.
            atPoints.Set(1, new Point3d(50, 0, 300));
            atPoints.Set(2, "Notch", "LipCut");
            atPoints.SolveBehindSignIn();
            // Skip(2) drops the two dimples the member already carried. This depends on new
            // operations being listed after the existing ones.
            var added = atPoints.Out<Member>(0).Single().Operations.Skip(2).ToList();
            Assert.Equal(new[] { "Notch", "LipCut" }, added.Select(o => ((Machine1dPunch)o).Type.Name));
            // The point sits 50 off the axis, yet both operations land at height 300.
            Assert.All(added, o => Assert.Equal(300, member.Axis.PointAtParameter(o.Location).Z, 6));
        }

        [Fact]
        public void AssemblyPlanesAddOperationsOnlyToTheMembersTheyCross()
        {
            RenraNexProject.OpenNew();
            var onPlanes = new RenraNexGH.Assemblies.AddStudOperationsOnPlanes_Component();
            // Structure() holds two vertical 2400 studs and a 600 plate lying along X at Z 0.
            onPlanes.Set(0, new GH_Assembly(Structure()));
            onPlanes.Set(1, new Plane(new Point3d(0, 0, 1200), Vector3d.ZAxis));
            onPlanes.Set(2, "Dimple");
            onPlanes.SolveBehindSignIn();
            var structure = (Structure)onPlanes.Out<RenraNex.Assemblies.IAssembly>(0).Single();
            // The plane at Z 1200 crosses both studs. The plate lies at Z 0 and is parallel to the
            // plane, so it gets no operation, and string.Join of its empty list gives "".
            Assert.Equal(new[] { "1200", "1200", "" }, structure.Members.Select(m => string.Join(",", Heights(m))));
        }

        [Fact]
        public void RibMemberTypeIsARibbedSectionThatCreateMemberTakes()
        {
            RenraNexProject.OpenNew();
            var rib = new CreateRibMemberType_Component();
            rib.Set(0, "Rib 89");
            rib.Set(1, 88.9);
            rib.Set(2, 1.09);
            rib.SolveBehindSignIn();
            var type = (StudMemberType)rib.Out<IMemberType>(0).Single();
            Assert.Equal(("Rib 89", StudSection.R, 1.09), (type.Name, type.Section, type.MaterialThickness));
            var xs = ((STUDIO.Core.Geometry.Polyline)type.Profile).Points.Select(p => p.X).ToList();
            // The profile's X extent is 0.95 × 88.9, which is 84.455.
            Assert.Equal(0.95 * 88.9, xs.Max() - xs.Min(), 6);
            Assert.Null(type.Machine);
            // Registers the new type in the project opened at the start of the test, before Create
            // Member receives it as input 3.
            RenraNexProject.ActiveProject.MemberTypes.Add(type);

            var create = new CreateMember_Component();
            create.Set(0, WallLines[0]);
            create.Set(3, rib.Out(0).Single());
            create.SolveBehindSignIn();
            Assert.Same(type, create.Out<Member>(0).Single().MemberType);
        }
    }
}
