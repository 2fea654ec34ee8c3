// The member and mesh-structure commands that stand only in the older RenraNexRhino, joined into RenraNex.Rhino and run
// by name through the Rhino stand-in's command dispatch with typed answers (they are not gated).
using RenraNexRhino.MeshStructure;
using RenraNexRhino.Members;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class JoinedMemberAndMeshTests
    {
        /// <summary>
        /// A plain 10 by 10 quad mesh with no structure data yet.
        /// </summary>
        static Guid AddSquareMesh() => RhinoSession.Ui(() =>
        {
            var mesh = new Mesh();
            mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(10, 0, 0); mesh.Vertices.Add(10, 10, 0); mesh.Vertices.Add(0, 10, 0);
            mesh.Faces.AddFace(0, 1, 2, 3);
            return RhinoSession.Doc.Objects.AddMesh(mesh);
        });

        /// <summary>
        /// Reads the lines of every LineCurve in the document. The square mesh is not a LineCurve,
        /// so only the baked axis lines are counted.
        /// </summary>
        static List<Line> Lines() => RhinoSession.Ui(() => RhinoSession.Doc.Objects.Select(o => o.Geometry).OfType<LineCurve>().Select(c => c.Line).ToList());

        [Fact]
        public void CreateMeshStructureThenGetMeshStructureLinesGivesItsAxisLines()
        {
            Wall.NewDocument();
            var id = AddSquareMesh();

            Assert.Equal(Result.Success, RhinoSession.Run("CreateMeshStructure", id.ToString()).Result);
            var structure = RhinoSession.Ui(() => RhinoSession.Doc.Objects.FindId(id)) as MeshStructureObject;
            Assert.NotNull(structure);
            // One connection for each of the square's four edges.
            Assert.Equal(4, structure.MeshStructureData.ConnectionCount);

            Assert.Equal(Result.Success, RhinoSession.Run("GetMeshStructureLines", id.ToString()).Result);

            // One axis line a connection: it starts on its edge, 0.6 along it, runs across the face at right angles
            // to the edge and ends on the axis of a neighbouring edge, inside the square.
            var lines = Lines();
            Assert.Equal(4, lines.Count);
            foreach (var line in lines)
            {
                // Both ends lie in the square's plane, z = 0, within its 10 by 10 bounds.
                Assert.All(new[] { line.From, line.To }, p => Assert.True(p.Z == 0 && p.X >= -1e-9 && p.X <= 10 + 1e-9 && p.Y >= -1e-9 && p.Y <= 10 + 1e-9));
                // A start point with y at 0 or 10 lies on an edge running along X; otherwise it
                // must lie on an edge where x is 0 or 10.
                var onEdgeX = Math.Abs(line.From.Y) < 1e-9 || Math.Abs(line.From.Y - 10) < 1e-9;
                Assert.True(onEdgeX || Math.Abs(line.From.X) < 1e-9 || Math.Abs(line.From.X - 10) < 1e-9);
                var along = onEdgeX ? line.From.X : line.From.Y;
                // 0.6 along an edge of 10 is 6 from that edge's start. Edges may run either way
                // round the square, so measured from the axis origin the point is at 6 or 4.
                Assert.True(Math.Abs(along - 6) < 1e-9 || Math.Abs(along - 4) < 1e-9);
                // A line running at right angles to an edge along X has no X component, and
                // likewise for Y.
                Assert.True(onEdgeX ? Math.Abs(line.Direction.X) < 1e-9 : Math.Abs(line.Direction.Y) < 1e-9);
                Assert.True(line.Length > 0);
            }
        }

        [Fact]
        public void GetMeshStructureLinesTakesOnlyMeshStructures()
        {
            Wall.NewDocument();
            var id = AddSquareMesh();

            var run = RhinoSession.Run("GetMeshStructureLines", id.ToString());

            // The plain mesh is refused, and no axis lines are baked.
            Assert.NotEqual(Result.Success, run.Result);
            Assert.Empty(Lines());
        }

        /// <summary>Puts a member object (RenraNexRhino) for the member in the document, in the place of a plain line.</summary>
        static MemberObject AddMemberObject(RenraNex.Members.Member member) => RhinoSession.Ui(() =>
        {
            var memberObject = new MemberData(member).CreateMemberObject();
            var id = RhinoSession.Doc.Objects.AddLine(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
            Assert.True(RhinoSession.Doc.Objects.Replace(new ObjRef(RhinoSession.Doc, id), memberObject));
            return memberObject;
        });

        /// <summary>The wall of Wall.Command, its studs of the shipped S350 type with its stud machine (which gives punches their outline).</summary>
        internal static RenraNex.Structures.Structure BuildOnAMachine()
        {
            // Wall.Command gives the create-structure command before it runs, so its members can
            // be retyped first.
            var command = Wall.Command("S1");
            RhinoSession.Ui(() =>
            {
                var library = RenraNex.Projects.TypeLibrary.Instance;
                library.LoadLocalTypes();
                var s350 = library.MemberTypes.First(t => t.Name == "S350");
                var project = RenraNex.Projects.RenraNexProject.ActiveProject;
                // The S350 type's machine, found by its MachineId, and the type itself are added
                // to the project before the command runs, so the members' type resolves.
                project.AddAsset<RenraNex.Machines.IMachine>(library.Machines.First(m => m.Id == s350.MachineId));
                project.AddAsset<RenraNex.Members.IMemberType>(s350);
                // Every member and the command's type list point at S350.
                foreach (var m in command.Members) m.MemberTypeId = s350.Id;
                command.MemberTypeIds = new List<Guid> { s350.Id };
            });
            Assert.Equal(Result.Success, RhinoSession.Design(command));
            return RenraNex.Projects.RenraNexProject.ActiveProject.Structures.Single();
        }

        [Fact]
        public void GetMemberCurvesBakesAMembersOperationCurves()
        {
            Wall.NewDocument();
            var wall = BuildOnAMachine();
            var line = new STUDIO.Core.Geometry.Line(new STUDIO.Core.Geometry.Point3d(-100, 0, 1200), new STUDIO.Core.Geometry.Point3d(700, 0, 1200));
            var add = new RenraNex.Changes.Members.AddOperation(new RenraNex.Operations.Machine1dPunch("SERVICE", 0, RenraNex.Operations.OperationSource.User, Guid.Empty), new RenraNex.Members.DetailGenerators.Intersectors.CurveMemberIntersector(line), 0.01);
            Assert.Equal(Result.Success, RhinoSession.Design(new RenraNex.Commands.Structures.AddOperations(wall.Id, new List<RenraNex.Changes.Members.AddOperation> { add })));
            var member = RenraNex.Projects.RenraNexProject.ActiveProject.Structures.Single().Members.First(m => m.Operations.Any(o => o.Name == "SERVICE"));
            var memberObject = AddMemberObject(member);
            var before = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Count);

            Assert.Equal(Result.Success, RhinoSession.Run("GetMemberCurves", memberObject.Id.ToString()).Result);

            // Objects added after the count taken earlier are the ones this command baked.
            var baked = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Skip(before).ToList());
            Assert.NotEmpty(memberObject.OperationCurves);
            // One baked object for each operation curve on the member object.
            Assert.Equal(memberObject.OperationCurves.Count, baked.Count);
            // Each baked object is a plain curve named after the member, not another member
            // object.
            Assert.All(baked, o => Assert.True(o.Geometry is Curve && o.Name == member.Name && !(o is MemberObject)));
        }

        [Fact]
        public void SetMemberDetailLevelRebuildsThePickedMembersDisplay()
        {
            Wall.NewDocument();
            var memberObject = AddMemberObject(Wall.Build("S1").Members.First());
            // A new member object starts at Detailed with its operation curves built.
            Assert.Equal(MemberDetailLevel.Detailed, memberObject.DetailLevel);
            Assert.NotNull(memberObject.OperationCurves);

            // Picks the member, answers DetailLevel=Simple, then an empty answer ends the command.
            var run = RhinoSession.Run("SFSetMemberDetailLevel", memberObject.Id.ToString(), "DetailLevel=Simple", "");

            Assert.Equal(Result.Success, run.Result);
            Assert.Equal(MemberDetailLevel.Simple, memberObject.DetailLevel);
            // Simple drops the operation curves but keeps a member mesh for display.
            Assert.Null(memberObject.OperationCurves);
            Assert.NotNull(memberObject.MemberMesh);
        }

        [Fact]
        public void GetMemberBrepBakesAMembersSolids()
        {
            Wall.NewDocument();
            var memberObject = AddMemberObject(Wall.Build("S1").Members.First());
            var before = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Count);

            Assert.Equal(Result.Success, RhinoSession.Run("GetMemberBrep", memberObject.Id.ToString()).Result);

            var baked = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Skip(before).ToList());
            Assert.NotEmpty(baked);
            // Every baked object is a Brep named after the member.
            Assert.All(baked, o => Assert.True(o.Geometry is Brep && o.Name == memberObject.Member.Name));
        }
    }
}
