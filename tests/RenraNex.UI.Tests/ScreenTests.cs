// The screens open under Eto.Platform.Gtk, and the rules the UI jobs rest on.
using System.Reflection;
using Eto.Forms;
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.IO.Export.Trees.Ops.Sort;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.UI.Components;
using RenraNex.UI.Recipes.Core.Kits.Conditions;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees;
using RenraNex.UI.Recipes.Eto.Kits;
using STUDIO.Core.DataStructures.Trees.Ops;
using Xunit;

namespace RenraNex.UI.Tests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so the constructor and Dispose wrap each test.
    /// The static doubles in Ui.cs outlive instances and are reset here. The assembly-level
    /// DisableTestParallelization in UiJobTests.cs runs this assembly's tests one at a time, which
    /// these shared statics need.
    /// </summary>
    public class ScreenTests : IDisposable
    {
        /// <summary>
        /// The folder name comes from a Guid in "N" format, 32 hex digits with no hyphens, so each
        /// test writes to its own folder. Dispose deletes it with everything in it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "renranex-ui-" + Guid.NewGuid().ToString("N"));

        public ScreenTests()
        {
            // Start has an empty body; calling it forces Ui's static constructor to start the GTK
            // thread and wait up to 30 seconds for the application, so it must come before any Eto
            // call.
            Ui.Start();
            Directory.CreateDirectory(folder);
            // The lock matches the one in Messages.ShowDialog, which adds entries from the UI
            // thread.
            lock (Messages.Shown) Messages.Shown.Clear();
            // An empty pick makes the open-file double answer Cancel. A null folder does the same
            // for the select-folder double. Tests that need a pick set these before clicking.
            PickedFiles.Next = new string[0];
            PickedFolder.Next = null;
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void AuthenticatedViewOpensWithItsFiveTabsAndKeepsTheChosenTabInStepWithTheViewModel()
        {
            var project = Model.NewProject();
            Model.AddWall(project);
            var vm = new TestViewModel { ActiveProject = project };

            // Controls are made and read only inside Ui.Run, which invokes on the UI thread, waits
            // for it and rethrows a failure as InvalidOperationException. Ui.Show puts the view in
            // a shown 800x600 form.
            var (form, tabs, view) = Ui.Run(() =>
            {
                var authenticated = new AuthenticatedView(vm);
                // Single fails if the view has no direct TabControl child or more than one.
                return (Ui.Show(authenticated), authenticated.Children.OfType<TabControl>().Single(), authenticated);
            });

            Ui.Run(() =>
            {
                Assert.Equal(new[] { "File", "Project", "Object", "Assets", "Account" }, tabs.Pages.Select(p => p.Text));
                Assert.Contains(view.Children.OfType<Label>(), l => l.Text == "User: ");
                // Index 3 is "Assets" in the page order asserted just above.
                tabs.SelectedIndex = 3;
            });
            // The control-to-view-model direction: Invoke has returned by now, so the handler for
            // the tab change has already set ActiveTab.
            Assert.Equal(3, vm.ActiveTab);
            // The reverse direction: setting ActiveTab to 1 must move the control to the "Project"
            // page.
            Assert.Equal(1, Ui.Run(() => { vm.ActiveTab = 1; return tabs.SelectedIndex; }));
            Ui.Run(form.Close);
        }

        [Fact]
        public void ExportPanelSavesTheProjectStudFileIntoTheChosenFolder()
        {
            var project = Model.NewProject("Wall_A");
            Model.AddWall(project);
            var vm = new TestViewModel { ActiveProject = project };
            // With Next set, the select-folder double answers Ok and reports this folder.
            PickedFolder.Next = folder;

            ClickExportAndWaitForTheMessage(vm);
            // Messages records "Caption: Text", so StartsWith checks the caption, and Single also
            // asserts that exactly one box was shown.
            Assert.StartsWith("Save Successful", Messages.Shown.Single());
            // The file is named from the project name, Wall_A plus ".stud". Loading it back must
            // give the one structure AddWall added, named "S1".
            Assert.Equal("S1", Assert.Single(RenraNex.Serialization.RenraNexIO.LoadProject(Path.Combine(folder, "Wall_A.stud")).Structures).Name);
        }

        /// <summary>
        /// The message may arrive after the click handler returns. So the click runs on the UI
        /// thread, and WaitFor then polls from the test thread every 50 ms for up to 10 s. The
        /// window is closed only after that.
        /// </summary>
        private static void ClickExportAndWaitForTheMessage(TestViewModel vm)
        {
            Form window = Ui.Run(() =>
            {
                var panel = new ExportStudFilePanel(vm);
                var form = Ui.Show(panel);
                panel.Children.OfType<Button>().Single().PerformClick();
                return form;
            });

            Assert.True(Ui.WaitFor(() => Messages.Shown.Any()), "no message after the export");
            Ui.Run(window.Close);
        }

        [Fact]
        public void ExportPanelReportsAnErrorWhenNoFolderIsChosen()
        {
            // PickedFolder.Next stays null, so the folder dialog answers Cancel.
            var vm = new TestViewModel { ActiveProject = Model.NewProject() };

            Ui.Run(() =>
            {
                var panel = new ExportStudFilePanel(vm);
                var form = Ui.Show(panel);
                // Clicking and closing happen in one Run; the error box is already recorded when
                // it returns, without waiting.
                panel.Children.OfType<Button>().Single().PerformClick();
                form.Close();
            });

            Assert.StartsWith("RenraNex Error", Messages.Shown.Single());
            Assert.Empty(Directory.EnumerateFiles(folder));
            // The busy flag must not stay set after the cancelled export.
            Assert.False(vm.Loading);
        }

        [Fact]
        public void ExportPanelReportsAnErrorWhenTheSaveFails()
        {
            var vm = new TestViewModel { ActiveProject = Model.NewProject("Wall_A") };
            // A directory already sits at the target file's path, so writing Wall_A.stud fails and
            // the error path runs.
            Directory.CreateDirectory(Path.Combine(folder, "Wall_A.stud"));
            PickedFolder.Next = folder;

            ClickExportAndWaitForTheMessage(vm);
            Assert.StartsWith("RenraNex Error", Messages.Shown.Single());
        }

        [Fact]
        public void ImportPanelImportsEveryPickedFile()
        {
            // Each source project is saved under its own name. The picks below expect Wall_A.stud
            // holding S1 and Wall_B.stud holding S2.
            foreach (var (file, structure) in new[] { ("Wall_A", "S1"), ("Wall_B", "S2") })
            {
                var source = Model.NewProject(file);
                Model.AddWall(source, structure);
                RenraNex.Serialization.RenraNexIO.SaveProject(source, folder);
            }
            var target = Model.NewProject("Target");
            var vm = new TestViewModel { ActiveProject = target };
            // Both paths come back from one open-file dialog, so the panel must take a multiple
            // selection.
            PickedFiles.Next = new[] { Path.Combine(folder, "Wall_A.stud"), Path.Combine(folder, "Wall_B.stud") };

            Form window = Ui.Run(() =>
            {
                var panel = new ImportStudFilePanel(vm);
                var form = Ui.Show(panel);
                panel.Children.OfType<Button>().Single().PerformClick();
                return form;
            });

            // The import finishes after the click returns, so the structure count is polled.
            Assert.True(Ui.WaitFor(() => target.Structures.Count == 2), "both files were not imported");
            Ui.Run(window.Close);
            // S1 before S2 follows the order the files were picked in.
            Assert.Equal(new[] { "S1", "S2" }, target.Structures.Select(s => s.Name));
            // Each source file brings its own member type, and the two are not merged into one.
            Assert.Equal(2, target.MemberTypes.Count);
        }

        [Fact]
        public void FabricationDialogStaysOpenAndWritesNothingWhenNoFolderIsChosen()
        {
            var project = Model.NewProject();
            Model.AddWall(project);
            var vm = new TestViewModel { ActiveProject = project };

            Ui.Run(() =>
            {
                var dialog = new ExportFabricationFilesDialog(vm);
                bool closed = false;
                dialog.Closed += (s, e) => closed = true;
                // ShowModalAsync is not awaited, so the lambda goes on while the dialog is open.
                _ = dialog.ShowModalAsync();
                dialog.ExportFilesButton.PerformClick();
                // With no folder picked, the export button must leave the dialog open.
                Assert.False(closed);
                dialog.Close();
            });

            // No message box, no file or folder written, and no busy flag left on.
            Assert.Empty(Messages.Shown);
            Assert.Empty(Directory.EnumerateFileSystemEntries(folder));
            Assert.False(vm.Loading);
        }

        [Fact]
        public void CopyInProjectAddsACopyOfTheAssetUnderTheNewName()
        {
            var project = Model.NewProject();
            Model.AddWall(project);
            var original = project.MemberTypes.Single(t => t.Name == "S350");
            var vm = new TestViewModel { ActiveProject = project };

            Ui.Run(() =>
            {
                var view = new AuthenticatedView(vm);
                var form = Ui.Show(view);
                var assets = (Container)view.Children.OfType<TabControl>().Single().Pages.Single(p => p.Text == "Assets").Content;
                // The tab may hold more than one ListBox. This takes the one that has the "Copy in
                // Project" menu and lists S350.
                var list = assets.Children.OfType<ListBox>().Single(l => l.ContextMenu?.Items.Any(i => i.Text == "Copy in Project") == true
                    && l.DataStore.Cast<ListItem>().Any(i => i.Text == "S350"));
                // The command acts on the selected entry, so S350's index in the data store is
                // selected first.
                list.SelectedIndex = list.DataStore.Cast<ListItem>().ToList().FindIndex(i => i.Text == "S350");
                // This is registered before Execute because Execute opens a modal dialog and
                // blocks this lambda. GTK's loop then runs the UITimer, which every 0.05 s looks
                // for a visible dialog with this title, types the new name and clicks, letting
                // Execute return.
                Ui.WhenDialogShows("Project - Copy MemberType", dialog =>
                {
                    dialog.Children.OfType<TextBox>().Single().Text = "S350-B";
                    dialog.Children.OfType<Button>().Single(b => b.Text == "Copy to Project").PerformClick();
                });
                ((Command)list.ContextMenu.Items.Single(i => i.Text == "Copy in Project").Command).Execute();
                form.Close();
            });

            var copy = project.MemberTypes.Single(t => t.Name == "S350-B");
            // The copy needs a new Id, the same concrete type and the same MachineId, while the
            // original keeps its name.
            Assert.NotEqual(original.Id, copy.Id);
            Assert.IsType(original.GetType(), copy);
            Assert.Equal("S350", original.Name);
            Assert.Equal(original.MachineId, copy.MachineId);
        }

        [Fact]
        public void RecipeEditorLoadsASavedRecipeAndCancelKeepsItUnchanged()
        {
            var saved = new List<ITreeOp<Member>> { new GroupByMemberType(), new SortByName() };

            var (compiled, canceled) = Ui.Run(() =>
            {
                // LoadRecipe fills the editor before it is shown. Compile then returns ops built
                // from what the editor holds.
                var window = EtoRecipeEditorBuilder.Build(new MemberTreeCoreKit(), new MemberTreeEtoKit());
                window.LoadRecipe(saved);
                _ = window.ShowModalAsync();
                bool wasCanceled = false;
                // The handler is attached before the Cancel click so the event is seen.
                window.Canceled += () => wasCanceled = true;
                var ops = window.Compile();
                window.Children.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                return (ops, wasCanceled);
            });

            Assert.True(canceled);
            // Cancel must not change what Compile already returned: the two loaded ops, in their
            // saved order.
            Assert.Collection(compiled, op => Assert.IsType<GroupByMemberType>(op), op => Assert.IsType<SortByName>(op));
        }

        [Fact]
        public void ConditionsRegistryListsTheTrueAndTheLengthStep()
        {
            var steps = new ConditionsCoreKit().CreateRegistry().List();

            // The registry lists exactly these two steps, in this order.
            Assert.Equal(new[] { "True", "Length" }, steps.Select(s => s.name));
        }

        [Fact]
        public void LengthStepLoadsTheDomainOfASavedLengthCondition()
        {
            // A Length condition with range 300 to 2400 and a true flag, as it would be saved.
            var saved = new RenraNex.Conditions.Members.Length(new STUDIO.Core.Geometry.Domain(300, 2400), true);

            // CreateFromOp turns the saved op into an editor step. ToOp then builds a fresh op
            // from that step, so the range must survive the round trip.
            var step = new ConditionsCoreKit().CreateRegistry().CreateFromOp(saved);

            var rebuilt = Assert.IsType<RenraNex.Conditions.Members.Length>(step.ToOp());
            Assert.Equal((300.0, 2400.0), (rebuilt.AcceptedRange.Start, rebuilt.AcceptedRange.End));
        }

        [Fact]
        public void UpdateSelectionPicksUpTheNewInstanceOfASelectedFrame()
        {
            var project = Model.NewProject();
            var wall = Model.AddWall(project);
            // The frame wraps the wall's first member and is added to the wall as its parent.
            var frame = new Frame(wall.Members.First()) { Parent = wall };
            wall.Assemblies.Add(frame);
            var vm = new TestViewModel { ActiveProject = project, SelectedObject = frame };
            // The wall is replaced by a duplicate. The final assertion relies on the duplicate
            // keeping the frame's Id.
            var rebuilt = wall.Duplicate();
            project.Structures.Remove(wall.Id);
            project.Structures.Add(rebuilt);

            // The selection still points at the old frame instance. UpdateSelection must find the
            // object with the same Id in the current project.
            vm.UpdateSelection();

            Assert.Same(rebuilt.Assemblies.Get(frame.Id), vm.SelectedObject);
        }

        [Fact]
        public void ProjectTreeShowsTheStructuresOfAProjectThatBecomesActive()
        {
            var loaded = Model.NewProject("Wall_A");
            var wall = Model.AddWall(loaded);
            var vm = new TestViewModel { ActiveProject = Model.NewProject("Empty") };

            var tags = Ui.Run(() =>
            {
                var panel = new ProjectPanel(vm);
                // The static active project is changed after the panel is built, so the panel must
                // react to that change.
                RenraNexProject.ActiveProject = loaded;
                // Reflection reads the private rootItems field declared on TreeGridBasePanel.
                // Renaming that field breaks this test.
                var rows = (TreeGridItemCollection)typeof(TreeGridBasePanel).GetField("rootItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                return rows.Select(row => ((TreeGridItem)row).Tag).ToList();
            });

            // One root row, tagged with the wall's Id, and nothing left from the "Empty" project.
            Assert.Equal(new object[] { wall.Id }, tags);
        }

        [Fact]
        public void RemoveHostDialogAnswersNoOnCancel()
        {
            var (closed, result) = Ui.Run(() =>
            {
                var dialog = new RemoveHostDialog();
                bool wasClosed = false;
                dialog.Closed += (s, e) => wasClosed = true;
                _ = dialog.ShowModalAsync();
                // Cancel must close the dialog and leave Result false.
                dialog.Children.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                return (wasClosed, dialog.Result);
            });

            Assert.True(closed);
            Assert.False(result);
        }
    }
}
