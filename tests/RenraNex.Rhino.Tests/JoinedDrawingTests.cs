// MakeFrameDrawing (RenraNexRhino, with RenraNexRhinoCommon's FrameDrawing) and GetStudMemberFlangeHoleAxes (RenraNexRhino), joined into
// RenraNex.Rhino and run by name through the Rhino stand-in's command dispatch with typed answers (they are not gated).
using RenraNex.Assemblies;
using RenraNex.Commands.Structures;
using RenraNex.Connections;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;
using RenraNexRhino.Members;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using STUDIO.Core.Geometry.Units;
using S = STUDIO.Core.Geometry;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class JoinedDrawingTests
    {
        /// <summary>A frame in world XY: two 2400 studs 600 apart on a 600 track, normals in the frame's plane; one member
        /// object each. Their type's machine has a dimple for each flange; the first stud gets the named ones a quarter and half along.</summary>
        static List<MemberObject> BuildFrame(params string[] firstStudDimples)
        {
            var machine = new StudMachine("M") { Width = 92, Height = 41, LipWidth = 10, LengthUnits = LengthUnits.Millimeters };
            machine.Operations = new List<IMachine1dPunchType> { new DimplePunch(2.5, StudProfileFace.LeftFlange, "L"), new DimplePunch(2.5, StudProfileFace.RightFlange, "R") };
            var type = new StudMemberType(92, 41, 10, 1.0, LengthUnits.Millimeters) { MachineId = machine.Id };
            RhinoSession.Ui(() => { RenraNexProject.ActiveProject.AddAsset<IMachine>(machine); RenraNexProject.ActiveProject.AddAsset<IMemberType>(type); });
            var members = new[] { (0, 0, 0, 2400, 1), (600, 0, 600, 2400, -1), (0, 0, 600, 0, 0) }
                .Select(l => new Member(new S.Line(new S.Point3d(l.Item1, l.Item2, 0), new S.Point3d(l.Item3, l.Item4, 0)), "M" + l.Item1 + l.Item4, new S.Vector3d(l.Item5, l.Item5 == 0 ? 1 : 0, 0)))
                .ToList();
            members[0].Operations.AddRange(firstStudDimples.Select((d, i) => new Machine1dPunch(d, 0.25 * (i + 1), OperationSource.User, Guid.Empty, machine.Id)));
            var frame = new Frame(members[0]) { Name = "F1" };
            frame.AddMember(members[1]); frame.AddMember(members[2]);
            Assert.Equal(Result.Success, RhinoSession.Design(new CreateStructure("S1", members, new List<Connection>(), new List<IAssembly> { frame }, new List<Guid> { type.Id }, new List<Guid>())));
            return RhinoSession.Ui(() => RenraNexProject.ActiveProject.Structures.Single().Members.Select(m =>
            {
                var memberObject = new MemberData(m).CreateMemberObject();
                var id = RhinoSession.Doc.Objects.AddLine(new Point3d(0, 0, 0), new Point3d(1, 0, 0));
                Assert.True(RhinoSession.Doc.Objects.Replace(new ObjRef(RhinoSession.Doc, id), memberObject));
                return memberObject;
            }).ToList());
        }

        static List<RhinoObject> BakedAfter(int before) => RhinoSession.Ui(() => RhinoSession.Doc.Objects.Skip(before).ToList());

        [Fact]
        public void MakeFrameDrawingBakesADrawingOfTheFrameOnItsOwnPage()
        {
            Wall.NewDocument();
            var memberObjects = BuildFrame();
            var before = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Count);

            Assert.Equal(Result.Success, RhinoSession.Run("MakeFrameDrawing", memberObjects.Select(o => o.Id.ToString()).Append("").ToArray()).Result);

            var baked = BakedAfter(before);
            // One outline a member (its four edges projected onto the drawing plane, y = 1000), its fill, its solid-side
            // line and its name label, each on its layer under the frame's; the frame's 600 plus a stud height across.
            var byLayer = RhinoSession.Ui(() => baked.ToLookup(o => RhinoSession.Doc.Layers[o.Attributes.LayerIndex].FullPath.Replace("Drawings::Structure_S1::Frame_F1::", "")));
            Assert.Equal(12, byLayer["Visible"].Count(o => o.Geometry is Curve));
            Assert.Equal(3, byLayer["Hatch"].Count(o => o.Geometry is Hatch));
            Assert.Equal(3, byLayer["HardSide"].Count(o => o.Geometry is Curve));
            Assert.Equal(memberObjects.Select(o => o.Member.Name).OrderBy(n => n), byLayer["Text"].Select(o => ((TextEntity)o.Geometry).PlainText).OrderBy(n => n));
            Assert.Equal(21, baked.Count);
            var box = BoundingBox.Empty;
            foreach (var o in byLayer["Visible"]) box.Union(o.Geometry.GetBoundingBox(true));
            Assert.True(box.Min.Z == 0 && box.Max.Z == 0 && Math.Abs(box.Min.Y - 979.5) < 1e-9 && Math.Abs(box.Max.Y - 1620.5) < 1e-9, box.ToString());

            // A page of its own for the frame, with the frame's and the machine's names for its text fields.
            var page = RhinoSession.Ui(() => RhinoSession.Doc.Views.GetPageViews().Single());
            Assert.Equal("F1", page.PageName);
            Assert.Equal("F1", page.MainViewport.GetUserString("FRAME"));
            Assert.Equal(memberObjects[0].Member.MemberType.Name, page.MainViewport.GetUserString("MACHINE"));
        }

        [Fact]
        public void MakeFrameDrawingCutsOutTheOpeningsOfTheFlangeThatFacesTheViewer()
        {
            Wall.NewDocument();
            var memberObjects = BuildFrame("DimpleRight", "DimpleLeft");
            var before = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Count);

            Assert.Equal(Result.Success, RhinoSession.Run("MakeFrameDrawing", memberObjects.Select(o => o.Id.ToString()).Append("").ToArray()).Result);

            var visible = RhinoSession.Ui(() => BakedAfter(before).Where(o => RhinoSession.Doc.Layers[o.Attributes.LayerIndex].Name == "Visible").Select(o => o.Geometry.GetBoundingBox(true)).ToList());
            // The first stud's right flange faces the camera (frame Z): its dimple, a quarter along (600), is cut out of the
            // outline as a hole of radius 2.5 at (600, 1000); the left flange's, half along, is not drawn.
            var inHole = visible.Count(b => b.Min.X >= 597.5 - 1e-6 && b.Max.X <= 602.5 + 1e-6 && b.Min.Y >= 997.5 - 1e-6 && b.Max.Y <= 1002.5 + 1e-6);
            Assert.True(inHole > 0);
            Assert.Equal(12 + inHole, visible.Count);
        }

        [Fact]
        public void GetStudMemberFlangeHoleAxesAddsTheAxisAndTwoFlangeHoleLines()
        {
            Wall.NewDocument();
            var stud = BuildFrame()[0];
            var before = RhinoSession.Ui(() => RhinoSession.Doc.Objects.Count);

            Assert.Equal(Result.Success, RhinoSession.Run("GetStudMemberFlangeHoleAxes", stud.Id.ToString(), "").Result);

            // The axis, then the two lines half the height (41) along the normal (+X) and half the width (92) to either side.
            var starts = BakedAfter(before).Select(o => Assert.IsAssignableFrom<Curve>(o.Geometry).PointAtStart).ToList();
            Assert.Equal(3, starts.Count);
            Assert.Equal(new Vector3d(20.5, 0, -46), starts[1] - starts[0]);
            Assert.Equal(new Vector3d(20.5, 0, 46), starts[2] - starts[0]);
        }
    }
}
