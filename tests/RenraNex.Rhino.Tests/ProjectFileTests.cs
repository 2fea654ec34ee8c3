// The project saved as a .stud file and imported, and persisted inside the document.
using RenraNex.Commands.Project;
using RenraNex.Projects;
using RenraNex.Serialization;
using Rhino;
using Rhino.Commands;
using Xunit;

namespace RenraNex.Rhino.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void SaveProjectWritesTheFileNamedAtThePrompt()
        {
            Wall.NewDocument();
            var wall = Wall.Build("S1");
            var path = Path.Combine(Wall.TempDir(), "Wall_A.stud");

            // The path is the typed answer to the save prompt, so the file is written where the
            // prompt was told.
            var run = RhinoSession.Run("SFSaveProject", path);

            Assert.Equal(Result.Success, run.Result);
            var saved = RenraNexIO.LoadProject(path);
            // The saved project's name comes out as the file name without its .stud extension.
            Assert.Equal("Wall_A", saved.Name);
            // MemberIds sorts the Guids, so the comparison ignores member order.
            Assert.Equal(Wall.MemberIds(wall), Wall.MemberIds(saved.Structures.Single()));
        }

        [Fact]
        public void ImportingTheSavedProjectBringsBackTheSameMembers()
        {
            Wall.NewDocument();
            var ids = Wall.MemberIds(Wall.Build("S1"));
            var path = Path.Combine(Wall.TempDir(), "Wall_A.stud");
            RhinoSession.Run("SFSaveProject", path);
            Wall.NewDocument();
            // The fresh document starts with no structures, so the single structure found
            // afterwards can only have come from the import.
            Assert.Empty(RenraNexProject.ActiveProject.Structures);

            Assert.Equal(Result.Success, RhinoSession.Design(new ImportProject(RenraNexIO.LoadProject(path))));

            Assert.Equal(ids, Wall.MemberIds(RenraNexProject.ActiveProject.Structures.Single()));
        }

        [Fact]
        public void SaveProjectCancelledAtThePromptIsCancelled()
        {
            Wall.NewDocument();
            // Answering the prompt with Cancel ends the command with Result.Cancel.
            Assert.Equal(Result.Cancel, RhinoSession.Run("SFSaveProject", "Cancel").Result);
        }

        [Fact]
        public void ImportProjectIsGatedBehindSignIn()
        {
            Wall.NewDocument();
            var path = Path.Combine(Wall.TempDir(), "Wall_A.stud");
            Wall.Build("S1");
            RhinoSession.Run("SFSaveProject", path);
            Wall.NewDocument();

            // Run by name as a typed command, unlike through Design, the import meets the sign-in
            // check, and with nobody signed in it fails and adds no structure.
            var run = RhinoSession.Run("SFImportProject", path);

            Assert.Equal(Result.Failure, run.Result);
            Assert.Empty(RenraNexProject.ActiveProject.Structures);
        }

        [Fact]
        public void ProjectIsWrittenIntoTheDocumentAndReadBackOnOpen()
        {
            Wall.NewDocument();
            var ids = Wall.MemberIds(Wall.Build("S1"));
            var file = Path.Combine(Wall.TempDir(), "t.3dm");
            // SaveAs runs on the UI thread and must report success before the file is reopened.
            Assert.True(RhinoSession.Ui(() => RhinoSession.Doc.SaveAs(file)));
            Wall.NewDocument();

            // Opening the .3dm alone restores the project, with the same member ids as before.
            RhinoSession.Ui(() => RhinoDoc.Open(file, out _));

            Assert.Equal(ids, Wall.MemberIds(RenraNexProject.ActiveProject.Structures.Single()));
        }

        [Fact]
        public void ImportingADocumentDoesNotReplaceTheProject()
        {
            Wall.NewDocument();
            Wall.Build("S1");
            var file = Path.Combine(Wall.TempDir(), "t.3dm");
            RhinoSession.Ui(() => RhinoSession.Doc.SaveAs(file));
            Wall.NewDocument();
            var other = Wall.Build("S2");

            // Importing the saved .3dm into a document that already holds S2 leaves S2 as the only
            // structure.
            RhinoSession.Ui(() => RhinoSession.Doc.Import(file));

            Assert.Equal(Wall.MemberIds(other), Wall.MemberIds(RenraNexProject.ActiveProject.Structures.Single()));
        }
    }
}
