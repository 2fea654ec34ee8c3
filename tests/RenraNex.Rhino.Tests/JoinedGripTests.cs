// The grip and display commands that stand only in the older RenraNexRhino (SFEditOperations, AddConnectionToEdge,
// ConnectionPointsOn, SFDisplayOptions), joined into RenraNex.Rhino and run by name through the Rhino stand-in's command
// dispatch with typed answers. A grip is moved as a drag ends in Rhino: its location is set, then the document updates
// the object from its grips.
using RenraNex.Projects;
using RenraNexRhino.MeshStructure;
using RenraNexRhino.Members;
using RenraNexRhino.UI;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class JoinedGripTests
    {
        /// <summary>
        /// Adds a 10 by 10 mesh with one quad face and makes it a mesh structure with
        /// CreateMeshStructure. After that, the same id finds a MeshStructureObject, which the cast
        /// relies on.
        /// </summary>
        static MeshStructureObject AddMeshStructure()
        {
            var id = RhinoSession.Ui(() =>
            {
                var mesh = new Mesh();
                mesh.Vertices.Add(0, 0, 0); mesh.Vertices.Add(10, 0, 0); mesh.Vertices.Add(10, 10, 0); mesh.Vertices.Add(0, 10, 0);
                mesh.Faces.AddFace(0, 1, 2, 3);
                return RhinoSession.Doc.Objects.AddMesh(mesh);
            });
            Assert.Equal(Result.Success, RhinoSession.Run("CreateMeshStructure", id.ToString()).Result);
            return (MeshStructureObject)RhinoSession.Ui(() => RhinoSession.Doc.Objects.FindId(id));
        }

        [Fact]
        public void SFEditOperationsGripMovesTheMembersOperation()
        {
            Wall.NewDocument();
            var wall = Wall.Build("S1");
            // A line at height 1200, from x −100 to 700, is intersected with the wall's members to
            // place a user "SERVICE" punch where it crosses them.
            var cut = new STUDIO.Core.Geometry.Line(new STUDIO.Core.Geometry.Point3d(-100, 0, 1200), new STUDIO.Core.Geometry.Point3d(700, 0, 1200));
            var add = new RenraNex.Changes.Members.AddOperation(new RenraNex.Operations.Machine1dPunch("SERVICE", 0, RenraNex.Operations.OperationSource.User, Guid.Empty), new RenraNex.Members.DetailGenerators.Intersectors.CurveMemberIntersector(cut), 0.01);
            Assert.Equal(Result.Success, RhinoSession.Design(new RenraNex.Commands.Structures.AddOperations(wall.Id, new List<RenraNex.Changes.Members.AddOperation> { add })));
            var member = RenraNexProject.ActiveProject.Structures.Single().Members.First(m => m.Operations.Any(o => o.Name == "SERVICE"));
            var memberObject = RhinoSession.Ui(() =>
            {
                // The member object takes the place of a plain line added just to be replaced, so
                // it sits in the document under that line's id.
                var o = new MemberData(member).CreateMemberObject();
                Assert.True(RhinoSession.Doc.Objects.Replace(new ObjRef(RhinoSession.Doc, RhinoSession.Doc.Objects.AddLine(Point3d.Origin, new Point3d(1, 0, 0))), o));
                return o;
            });

            Assert.Equal(Result.Success, RhinoSession.Run("SFEditOperations", memberObject.Id.ToString()).Result);

            // One grip a user operation, on the axis where the operation lies (Location is the axis parameter); dragged
            // 300 further along and off the axis, it takes the operation with it. Rhino draws the grips while they
            // are dragged (the stand-in draws none: the draw is called here) before the drag ends.
            var grip = Assert.Single(memberObject.GetGrips());
            var axis = member.Axis;
            var from = member.Operations.Single(o => o.Name == "SERVICE").Location;
            Assert.True(grip.OriginalLocation.DistanceTo(axis.PointAtParameter(from).ToRhinoPoint3d()) < 1e-6);
            // The offset is 300 divided by the member's length, which moves 300 along the axis; on
            // a 2400 member the parameter would grow by 0.125.
            var to = from + 300 / member.Length;
            RhinoSession.Ui(() =>
            {
                // The drop point is 50 off the axis in Y. Only the position along the axis carries
                // over to the operation.
                grip.CurrentLocation = axis.PointAtParameter(to).ToRhinoPoint3d() + new Vector3d(0, 50, 0);
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // The grips collection sits in a non-public field of RhinoObject, so reflection
                // reaches it and calls its OnDraw with a null argument.
                var grips = typeof(RhinoObject).GetField("Grips", flags).GetValue(memberObject);
                grips.GetType().GetMethod("OnDraw", flags).Invoke(grips, new object[] { null });
                // With true, the document rebuilds the object from its grips, which writes the new
                // location back to the member in the project.
                RhinoSession.Doc.Objects.GripUpdate(memberObject, true);
            });

            var moved = RenraNexProject.ActiveProject.Structures.Single().Members.Single(m => m.Id == member.Id).Operations.Single(o => o.Name == "SERVICE");
            Assert.Equal(to, moved.Location, 9);
            // The grip's original location now lies on the axis at the new parameter, not at the
            // off-axis drop point.
            Assert.True(grip.OriginalLocation.DistanceTo(axis.PointAtParameter(to).ToRhinoPoint3d()) < 1e-6);
        }

        [Fact]
        public void AddConnectionToEdgeAddsAConnectionAtThePickedPoint()
        {
            Wall.NewDocument();
            var structure = AddMeshStructure();
            var edge = RhinoSession.Ui(() => structure.MeshGeometry.TopologyEdges.EdgeLine(2));
            // A point a quarter of the way along topology edge 2 of the square.
            var at = edge.PointAt(0.25);

            // "id#2" names the object and its edge 2. The point is written with the invariant
            // culture, so the decimal separator is always a dot.
            var run = RhinoSession.Run("AddConnectionToEdge", $"{structure.Id}#2", FormattableString.Invariant($"{at.X},{at.Y},{at.Z}"));

            Assert.Equal(Result.Success, run.Result);
            // Creation gives four connections, one on each edge, and this command adds a fifth.
            Assert.Equal(5, structure.MeshStructureData.ConnectionCount);
            // Edge 2 keeps its first connection at 0.6 and gains one at 0.25. Rounding to 9 places
            // absorbs floating-point error.
            Assert.Equal(new[] { 0.6, 0.25 }, structure.MeshStructureData.ConnectionPoints[2].Select(t => Math.Round(t, 9)));
            // There is one axis line for each of the five connections.
            Assert.Equal(5, RhinoSession.Ui(() => structure.MeshStructureData.GetAxisLines()).Count);
        }

        [Fact]
        public void AMeshStructureKeepsItsConnectionsThroughSaveAndOpen()
        {
            Wall.NewDocument();
            var structure = AddMeshStructure();
            var at = RhinoSession.Ui(() => structure.MeshGeometry.TopologyEdges.EdgeLine(2)).PointAt(0.25);
            RhinoSession.Run("AddConnectionToEdge", $"{structure.Id}#2", FormattableString.Invariant($"{at.X},{at.Y},{at.Z}"));
            // Saves to a .3dm file in a temporary folder, then opens it into a new document.
            var file = Path.Combine(Wall.TempDir(), "t.3dm");
            Assert.True(RhinoSession.Ui(() => RhinoSession.Doc.SaveAs(file)));
            Wall.NewDocument();

            RhinoSession.Ui(() => global::Rhino.RhinoDoc.Open(file, out _));

            // Finds the mesh by the same id after opening and reads MeshStructureData back from
            // the mesh geometry's user data. The checks show that the connections survived the
            // file round trip.
            var data = RhinoSession.Ui(() => ((Mesh)RhinoSession.Doc.Objects.FindId(structure.Id).Geometry).UserData.Find(typeof(MeshStructureData)) as MeshStructureData);
            Assert.Equal(5, data.ConnectionCount);
            Assert.Equal(new[] { 0.6, 0.25 }, data.ConnectionPoints[2].Select(t => Math.Round(t, 9)));
            Assert.Equal(5, RhinoSession.Ui(() => data.GetAxisLines()).Count);
        }

        [Fact]
        public void AddConnectionToEdgeTakesOnlyEdgesOfMeshStructures()
        {
            Wall.NewDocument();
            // A plain triangle mesh that has never gone through CreateMeshStructure.
            var mesh = RhinoSession.Ui(() => { var m = new Mesh(); m.Vertices.Add(0, 0, 0); m.Vertices.Add(10, 0, 0); m.Vertices.Add(10, 10, 0); m.Faces.AddFace(0, 1, 2); return RhinoSession.Doc.Objects.AddMesh(m); });

            // An edge of a mesh without structure data is refused.
            Assert.Equal(Result.Failure, RhinoSession.Run("AddConnectionToEdge", $"{mesh}#0").Result);
        }

        [Fact]
        public void ConnectionPointsOnGivesAGripAConnection()
        {
            Wall.NewDocument();
            var structure = AddMeshStructure();

            Assert.Equal(Result.Success, RhinoSession.Run("ConnectionPointsOn", structure.Id.ToString()).Result);

            var grips = structure.GetGrips();
            Assert.True(structure.GripsOn);
            // Four grips in edge order, one for each edge's single connection, each 0.6 along its
            // edge.
            Assert.Equal(4, grips.Length);
            var data = structure.MeshStructureData;
            for (int i = 0; i < 4; i++) Assert.True(grips[i].OriginalLocation.DistanceTo(data.Edges.EdgeLine(i).PointAt(0.6)) < 1e-9);

            // Dragging a grip moves its connection along its own edge.
            RhinoSession.Ui(() =>
            {
                // The drop point is 0.3 along edge 1 and lifted 2 off the face in Z. The
                // connection takes only the 0.3.
                grips[1].CurrentLocation = data.Edges.EdgeLine(1).PointAt(0.3) + new Vector3d(0, 0, 2);
                RhinoSession.Doc.Objects.GripUpdate(structure, true);
            });
            Assert.Equal(0.3, data.ConnectionPoints[1][0], 9);
        }

        [Fact]
        public void SFDisplayOptionsTurnsTheAssemblyConduitOnAndOff()
        {
            Wall.NewDocument();

            // Sets the option, then an empty answer ends the command.
            Assert.Equal(Result.Success, RhinoSession.Run("SFDisplayOptions", "AssemblyDisplay=On", "").Result);
            Assert.True(AssemblyDisplayConduit.Instance.Enabled);

            // A cancel leaves the conduit as it was.
            Assert.Equal(Result.Cancel, RhinoSession.Run("SFDisplayOptions", "AssemblyDisplay=Off", "Cancel").Result);
            // The cancelled run left the conduit enabled.
            Assert.True(AssemblyDisplayConduit.Instance.Enabled);

            Assert.Equal(Result.Success, RhinoSession.Run("SFDisplayOptions", "AssemblyDisplay=Off", "").Result);
            Assert.False(AssemblyDisplayConduit.Instance.Enabled);
        }
    }
}
