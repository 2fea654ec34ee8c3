// Shared setup: a fresh active project in millimetres holding the shipped S350 stud type and its machine.
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.Geometry;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RenraNex.Tests
{
    internal static class Fixture
    {
        public static TypeLibrary Library => TypeLibrary.Instance;
        public static IMemberType S350 => RenraNexProject.ActiveProject.MemberTypes.First(t => t.Name == "S350");
        public static IConnectionType InPlane => RenraNexProject.ActiveProject.ConnectionTypes.First(t => t.Name == "Stud In Plane");

        /// <summary>A new active project with the library's S350 (and so its machine) and the in-plane connection type.</summary>
        public static RenraNexProject NewProject()
        {
            Library.RefreshTypes().Wait();
            RenraNexProject.ActiveProject = new RenraNexProject { Name = "Test" };
            var project = RenraNexProject.ActiveProject;
            project.AddAsset(Library.MemberTypes.First(t => t.Name == "S350"));
            project.AddAsset(Library.ConnectionTypes.First(t => t.Name == "Stud In Plane"));
            return project;
        }

        public static Member Stud(double x0, double y0, double x1, double y1, string name = "")
        {
            var member = new Member(new Line(new Point3d(x0, 0, y0), new Point3d(x1, 0, y1)), name, new Vector3d(0, -1, 0));
            member.MemberTypeId = S350.Id;
            return member;
        }

        /// <summary>Job 15: studs at x=0 and x=600 standing 2400 high on a 600 bottom plate, in the XZ plane.</summary>
        public static List<Member> ThreeMembers() => new List<Member>
        {
            Stud(0, 0, 0, 2400, "A"), Stud(600, 0, 600, 2400, "B"), Stud(0, 0, 600, 0, "C"),
        };

        public static Structure Build(IEnumerable<Member> members, bool connect, string name = "S1")
        {
            var builder = new StructureBuilder();
            builder.AddMembers(members);
            builder.AddMemberTypes(new[] { S350 });
            if (connect) builder.AddConnectionTypes(new[] { InPlane });
            else builder.AddConnectionTypes(new List<IConnectionType>());
            builder.SetStructureName(name);
            var structure = builder.GetStructure();
            RenraNexProject.ActiveProject.Structures.Add(structure);
            return structure;
        }
    }
}
