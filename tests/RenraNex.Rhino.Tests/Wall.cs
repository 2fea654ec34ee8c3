// A small wall: three stud members, normal (0,-1,0), one member type.
using RenraNex.Commands;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.Geometry.Units;
using S = STUDIO.Core.Geometry;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    internal static class Wall
    {
        /// <summary>Closes the document and makes a new one, and with it a new project.</summary>
        public static void NewDocument() => RhinoSession.Ui(() => { global::Rhino.RhinoDoc.ActiveDoc.Dispose(); global::Rhino.RhinoDoc.Create(null); });

        public static CreateStructure Command(string name)
        {
            var type = new StudMemberType(92, 41, 10, 1.0, LengthUnits.Millimeters);
            RhinoSession.Ui(() => RenraNexProject.ActiveProject.AddAsset<IMemberType>(type));
            var normal = new S.Vector3d(0, -1, 0);
            var members = new[] { (0, 0, 0, 2400), (600, 0, 600, 2400), (0, 0, 600, 0) }
                .Select(l => new Member(new S.Line(new S.Point3d(l.Item1, 0, l.Item2), new S.Point3d(l.Item3, 0, l.Item4)), "", normal))
                .ToList();
            return new CreateStructure(name, members, new List<Connection>(), new List<RenraNex.Assemblies.IAssembly>(), new List<Guid> { type.Id }, new List<Guid>());
        }

        /// <summary>Builds the wall through the plug-in's control mode service and returns it from the active project.</summary>
        public static Structure Build(string name)
        {
            Assert.Equal(global::Rhino.Commands.Result.Success, RhinoSession.Design(Command(name)));
            return RenraNexProject.ActiveProject.Structures.Single(s => s.Name == name);
        }

        public static List<Guid> MemberIds(Structure s) => s.Members.Select(m => m.Id).OrderBy(i => i).ToList();

        public static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "RenraNexRhinoTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
