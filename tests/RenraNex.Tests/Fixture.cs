// Shared setup: a new active project opened from the template (it takes the shipped assets), and the three wall members.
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
        // As the change components do: duplicate, apply, regenerate.
        public static Structure Apply(Structure structure, STUDIO.Core.Changes.Abstractions.IChange<Structure> change)
        {
            var copy = structure.Duplicate();
            change.Apply(copy);
            copy.Regenerate();
            return copy;
        }

        public static TypeLibrary Library => TypeLibrary.Instance;
        public static IMemberType S350 => RenraNexProject.ActiveProject.MemberTypes.First(t => t.Name == "S350");
        public static IConnectionType InPlane => Library.ConnectionTypes.First(t => t.Name == "Stud In Plane");

        /// <summary>A new active project as the program opens one: the template picks the shipped S350 and stud connection types.</summary>
        public static RenraNexProject NewProject()
        {
            Library.RefreshTypes().Wait();
            RenraNexProject.OpenNew();
            return RenraNexProject.ActiveProject;
        }

        /// <summary>A member in the XZ wall plane; its normal (the side its flanges face) lies in the wall, across the axis.</summary>
        public static Member Stud(double x0, double y0, double x1, double y1, string name = "")
        {
            var normal = x0 == x1 ? new Vector3d(1, 0, 0) : new Vector3d(0, 0, 1);
            var member = new Member(new Line(new Point3d(x0, 0, y0), new Point3d(x1, 0, y1)), name, normal);
            member.MemberTypeId = S350.Id;
            return member;
        }

        /// <summary>Studs at x=0 and x=600 standing 2400 high on a 600 bottom plate, in the XZ plane.</summary>
        public static List<Member> ThreeMembers() => new List<Member>
        {
            Stud(0, 0, 0, 2400, "A"), Stud(600, 0, 600, 2400, "B"), Stud(0, 0, 600, 0, "C"),
        };

        /// <summary>As Create Structure does: with connect, the builder finds connections of the in-plane type; without, the members stand alone.</summary>
        public static Structure Build(IEnumerable<Member> members, bool connect, string name = "S1")
        {
            Structure structure;
            if (connect)
            {
                var builder = new StructureBuilder();
                builder.AddMembers(members);
                builder.AddMemberTypes(new[] { S350 });
                builder.AddConnectionTypes(new[] { InPlane });
                builder.SetStructureName(name);
                structure = builder.GetStructure();
            }
            else
            {
                structure = new Structure(members, new[] { S350.Id }, new Guid[0], new List<Connection>()) { Name = name };
                structure.Regenerate();
            }
            RenraNexProject.ActiveProject.Structures.Add(structure);
            return structure;
        }
    }
}
