// Editing in Rhino (gated commands fail when signed out; the design commands they build run
// through the plug-in's control mode service, with undo) and the ungated selection and history commands.
using RenraNex.Commands;
using RenraNex.Commands.Project;
using RenraNex.Commands.Structures;
using RenraNex.Projects;
using RenraNex.Rhino.Data;
using Rhino.Commands;
using Rhino.DocObjects;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class EditingTests
    {
        /// <summary>
        /// Finds the document objects whose attributes carry MemberData user data, which are the
        /// objects bound to members. The lookup runs through RhinoSession.Ui.
        /// </summary>
        static List<RhinoObject> MemberCurves() => RhinoSession.Ui(() =>
            RhinoSession.Doc.Objects.Where(o => o.Attributes.UserData.OfType<MemberData>().Any()).ToList());

        [Theory]
        [InlineData("SFCreateStructure")]
        [InlineData("SFDeleteMembers")]
        [InlineData("SFCombineStructures")]
        [InlineData("SFFlipMemberNormal")]
        [InlineData("SFClearProject")]
        [InlineData("SFCreateRegion")]
        public void GatedCommandsFailWhenSignedOut(string command)
        {
            Wall.NewDocument();
            var wall = Wall.Build("S1");

            var run = RhinoSession.Run(command, "All", "", "");

            Assert.Equal(Result.Failure, run.Result);
            // The single structure still holds the same member ids, so the failed command left the
            // design as it was.
            Assert.Equal(Wall.MemberIds(wall), Wall.MemberIds(RenraNexProject.ActiveProject.Structures.Single()));
        }

        [Fact]
        public void CreatingAStructureShowsEachMemberAsACurveBoundToIt()
        {
            Wall.NewDocument();

            var wall = Wall.Build("S1");

            var curves = MemberCurves();
            Assert.Equal(3, wall.Members.Count);
            // The member ids bound to the curves are sorted and must equal the wall's ids, so each
            // of the three members has one curve carrying its id.
            Assert.Equal(Wall.MemberIds(wall), curves.Select(c => c.Attributes.UserData.OfType<MemberData>().Single().RenraNexObjectId).OrderBy(i => i).ToList());
        }

        [Fact]
        public void UndoInTheDocumentUndoesTheDesignCommand()
        {
            Wall.NewDocument();
            Wall.Build("S1");

            // Undo goes through the Rhino document, not the command manager, and still removes the
            // structure that Build created.
            RhinoSession.Ui(() => RhinoSession.Doc.Undo());

            Assert.Empty(RenraNexProject.ActiveProject.Structures);
        }

        [Fact]
        public void DeletingMembersRemovesThemAndTheirCurves()
        {
            Wall.NewDocument();
            var wall = Wall.Build("S1");
            var first = wall.Members.First().Id;

            // The removal goes inside a composite command, and RhinoSession.Design runs it as one
            // design change.
            var composite = new CompositeCommand();
            composite.Add(new RemoveMembers(wall.Id, new List<Guid> { first }));
            Assert.Equal(Result.Success, RhinoSession.Design(composite));

            // Three members less one leaves two. The removed member's curve is also gone from the
            // document.
            Assert.Equal(2, RenraNexProject.ActiveProject.Structures.Single().Members.Count);
            Assert.Equal(2, MemberCurves().Count);
        }

        [Fact]
        public void FlippingAMemberReversesItsNormal()
        {
            Wall.NewDocument();
            var wall = Wall.Build("S1");
            var member = wall.Members.First();
            var before = member.Axis.NormalAt(0);

            Assert.Equal(Result.Success, RhinoSession.Design(new CompositeCommand(new List<ICommand> { new FlipMemberNormal(wall.Id, member.Id) })));

            var after = RenraNexProject.ActiveProject.Structures.Single().Members[member.Id].Axis.NormalAt(0);
            // Unit normals that point exactly opposite give a dot product of −1, checked to 6
            // places.
            Assert.Equal(-1, before.Dot(after), 6);
        }

        [Fact]
        public void ClearingTheProjectRemovesEveryStructure()
        {
            Wall.NewDocument();
            Wall.Build("S1");

            Assert.Equal(Result.Success, RhinoSession.Design(new ClearProject()));

            Assert.Empty(RenraNexProject.ActiveProject.Structures);
            Assert.Empty(MemberCurves());
        }

        [Fact]
        public void SelectStructuresSelectsEveryMemberOfThePickedMembersStructure()
        {
            Wall.NewDocument();
            Wall.Build("S1");
            // The first member curve is picked by its id. The command must then select the curves
            // of every member in the same structure.
            var picked = MemberCurves().First();

            var run = RhinoSession.Run("SFSelStructures", picked.Id.ToString());

            Assert.Equal(Result.Success, run.Result);
            // IsSelected returns a count above zero when the object is selected.
            Assert.All(MemberCurves(), c => Assert.True(RhinoSession.Ui(() => c.IsSelected(false)) > 0));
        }

        [Fact]
        public void ConfirmedClearHistoryLeavesNothingBeforeItToUndo()
        {
            Wall.NewDocument();
            Wall.Build("S1");

            // "Proceed=Yes" answers the confirmation prompt, so the clear goes ahead.
            Assert.Equal(Result.Success, RhinoSession.Run("SFClearHistory", "Proceed=Yes", "").Result);

            // What is left is the Rhino command's own (empty) design change.
            Assert.True(RhinoSession.Ui(() => RenraNex.Commands.CommandManager.Instance.Undo()));
            // The structure built before the clear remains, because its creation no longer sits in
            // the history.
            Assert.Single(RenraNexProject.ActiveProject.Structures);
        }

        [Fact]
        public void UnconfirmedClearHistoryKeepsTheHistory()
        {
            Wall.NewDocument();
            Wall.Build("S1");

            // Without a confirmation answer, the command does not succeed.
            Assert.NotEqual(Result.Success, RhinoSession.Run("SFClearHistory", "").Result);

            // The first undo's result is left unchecked. The second must still find the
            // structure's creation in the history and remove it.
            RhinoSession.Ui(() => RenraNex.Commands.CommandManager.Instance.Undo());
            Assert.True(RhinoSession.Ui(() => RenraNex.Commands.CommandManager.Instance.Undo()));
            Assert.Empty(RenraNexProject.ActiveProject.Structures);
        }
    }
}
