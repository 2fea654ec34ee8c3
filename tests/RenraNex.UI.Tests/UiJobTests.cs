// One test a UI job of RenraNex.UI, each through the screen a person uses, under Eto.Platform.Gtk.
using System.Reflection;
using Eto.Forms;
using RenraNex.Commands;
using RenraNex.IO.Export.Trees;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.IO.Export.Trees.Ops.Sort;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Serialization;
using RenraNex.Stud.MemberTypes;
using RenraNex.UI.Components;
using RenraNex.UI.Components.Forms;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees;
using RenraNex.UI.Recipes.Eto.Kits;
using RenraNex.UI.Recipes.Eto.Views;
using RenraNex.UI.ViewModels.Services.ControlModes;
using RenraNex.UI.ViewModels.Services.ControlModes.ChangeHandling;
using STUDIO.Auth.Cognito;
using STUDIO.Core.DataStructures.Trees.Ops;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenraNex.UI.Tests
{
    /// <summary>
    /// Shares ScreenTests' setup pattern. Besides the static doubles, CommandManager.Instance and
    /// STUDIOAuthenticationManager.Instance are singletons, which is another reason the assembly's
    /// tests run one at a time.
    /// </summary>
    public class UiJobTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "renranex-ui-" + Guid.NewGuid().ToString("N"));

        public UiJobTests()
        {
            Ui.Start();
            Directory.CreateDirectory(folder);
            lock (Messages.Shown) Messages.Shown.Clear();
            PickedFiles.Next = new string[0];
            PickedFolder.Next = null;
        }

        public void Dispose()
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void RecipeEditorBuildsGroupByStructureThenSortByNameThatAppliesToAMemberTree()
        {
            List<ITreeOp<Member>> ops = Ui.Run(() =>
            {
                var window = EtoRecipeEditorBuilder.Build(new MemberTreeCoreKit(), new MemberTreeEtoKit());
                _ = window.ShowModalAsync();
                // StepLibrary is a direct child of the editor window. Its TreeGridView lists the
                // steps, and its "Add" button appends the selected one.
                var library = window.Children.OfType<StepLibrary<ITreeOp<Member>>>().Single();
                var steps = library.Children.OfType<TreeGridView>().Single();
                var add = library.Children.OfType<Button>().Single(b => b.Text == "Add");
                // The order of the picks and Add clicks sets the order of the recipe.
                Pick(steps, "Group By Structure");
                add.PerformClick();
                Pick(steps, "Sort By Name");
                add.PerformClick();

                List<ITreeOp<Member>> applied = null;
                // The handler copies the list the Applied event passes, before Apply is clicked.
                window.Applied += list => applied = list.ToList();
                window.Children.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                window.Children.OfType<Button>().Single(b => b.Text == "Cancel").PerformClick();
                // Cancel after Apply must hide the window.
                Assert.False(window.Visible);
                return applied;
            });

            Assert.Collection(ops, op => Assert.IsType<GroupByStructure>(op), op => Assert.IsType<SortByName>(op));

            var project = Model.NewProject();
            var wall = Model.AddWall(project);
            // The recipe is applied to the wall's members.
            var tree = MemberTreeFactory.FromAssembly(wall, ops);
            // All members share one structure, so grouping by structure gives one group at the
            // root, labelled "S1".
            var group = Assert.Single(tree.Root.Children);
            Assert.Equal("Structure", group.LevelName);
            Assert.Equal("S1", group.Label);
            // Enumerating the tree yields the members sorted by name inside that group.
            Assert.Equal(new[] { "A", "B", "C" }, tree.Select(m => m.Name));
        }

        [Fact]
        public void FabricationDialogExportsTheTickedStructureIntoTheChosenFolder()
        {
            var project = Model.NewProject();
            Model.AddWall(project);
            var vm = new TestViewModel { ActiveProject = project };
            PickedFolder.Next = folder;

            Ui.Run(() =>
            {
                var dialog = new ExportFabricationFilesDialog(vm);
                // Reflection reads the private rootItems rows of the dialog's tree panel. Single
                // asserts that one structure is listed.
                var rows = (TreeGridItemCollection)typeof(TreeGridBasePanel).GetField("rootItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog.TreeGridPanel);
                ((TreeGridItem)rows.Single()).SetValue(1, true);
                _ = dialog.ShowModalAsync();
                dialog.ExportFilesButton.PerformClick();
                // With a folder picked, the export closes the dialog.
                Assert.False(dialog.Visible);
            });

            Assert.Contains(Messages.Shown, m => m.StartsWith("Save Successful"));
            // The search covers subfolders, so a file written anywhere below the folder counts.
            Assert.NotEmpty(Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories));
            Assert.False(vm.Loading);
        }

        [Fact]
        public void ImportPanelAddsTheStructuresOfAStudFileToTheActiveProject()
        {
            var source = Model.NewProject("Wall_A");
            var wall = Model.AddWall(source);
            RenraNexIO.SaveProject(source, folder);
            // Ids are sorted so the comparison below ignores order.
            var memberIds = wall.Members.Select(m => m.Id).OrderBy(id => id).ToList();

            var target = Model.NewProject("Target");
            var vm = new TestViewModel { ActiveProject = target };
            PickedFiles.Next = new[] { Path.Combine(folder, "Wall_A.stud") };

            Form window = Ui.Run(() =>
            {
                var panel = new ImportStudFilePanel(vm);
                var form = Ui.Show(panel);
                panel.Children.OfType<Button>().Single().PerformClick();
                return form;
            });

            // The test takes the switch of ActiveTab to 1 ("Project") as the sign that the import
            // has finished.
            Assert.True(Ui.WaitFor(() => vm.ActiveTab == 1), "the import did not finish");
            Ui.Run(window.Close);
            var imported = Assert.Single(target.Structures);
            Assert.Equal("S1", imported.Name);
            // The imported members keep their original Ids.
            Assert.Equal(memberIds, imported.Members.Select(m => m.Id).OrderBy(id => id));
        }

        [Fact]
        public void AssetsTabAddsTheMemberTypesOfAStudFileAndOfAJsonFileToTheActiveProject()
        {
            var source = Model.NewProject("Wall_A");
            Model.AddWall(source);
            RenraNexIO.SaveProject(source, folder);
            var fromStud = source.MemberTypes.Single();
            // A second member type is built on the source's one machine, with a fresh Id and the
            // name J350.
            var fromJson = new StudMemberType((RenraNex.Stud.Machines.StudMachine)source.Machines.Single()) { Id = Guid.NewGuid(), Name = "J350" };
            // It is written as an IMemberType array, the form the json import reads.
            File.WriteAllText(Path.Combine(folder, "Types.json"), System.Text.Json.JsonSerializer.Serialize(new IMemberType[] { fromJson }));

            var target = Model.NewProject("Target");
            var vm = new TestViewModel { ActiveProject = target };
            Ui.Run(() =>
            {
                var view = new AuthenticatedView(vm);
                var form = Ui.Show(view);
                // Each SegmentedButton on the view has one menu item. Index 0 is the member-type
                // Add and index 1 the connection-type Add.
                var adds = view.Children.OfType<SegmentedButton>().Select(b => (MenuSegmentedItem)b.Items.Single()).ToList();
                // Member types from both files; the connection types' Add finds none in the json.
                foreach (var (add, item, file) in new[] { (0, "From .stud File", "Wall_A.stud"), (0, "From .json File", "Types.json"), (1, "From .json File", "Types.json") })
                {
                    // Next is set before every click because the double reads it when the dialog
                    // is shown.
                    PickedFiles.Next = new[] { Path.Combine(folder, file) };
                    adds[add].Menu.Items.Single(i => i.Text == item).PerformClick();
                }
                form.Close();
            });

            // The order follows the clicks: the stud file's type first, then the json type, and no
            // duplicate from the second json click.
            Assert.Equal(new[] { fromStud.Id, fromJson.Id }, target.MemberTypes.Select(t => t.Id));
            Assert.Empty(target.ConnectionTypes);
        }

        [Fact]
        public async Task AuthenticatedFollowsTheSignInManager()
        {
            var manager = STUDIOAuthenticationManager.Instance;
            // Reflection points the singleton's private data path at this test's folder. The
            // change persists on the shared instance after the test ends.
            typeof(STUDIOAuthenticationManager).GetProperty("LocalApplicationDataPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, folder);
            Model.NewProject();
            var vm = new TestViewModel { Authenticated = true };

            // The folder holds no stored sign-in, so InitializeBase returns false and clears
            // Authenticated.
            Assert.False(await vm.InitializeBase());
            Assert.False(vm.Authenticated);

            vm.Authenticated = true;
            // LogOut alone must turn Authenticated off, so the view model follows the manager's
            // state.
            manager.LogOut();
            Assert.False(vm.Authenticated);
        }

        [Fact]
        public void MemberFormEditsTheNameThroughADesignCommandThatUndoReverts()
        {
            var project = Model.NewProject();
            var wall = Model.AddWall(project);
            var member = wall.Members.First(m => m.Name == "A");
            var vm = new TestViewModel { ActiveProject = project, SelectedObject = member };

            Form window = Ui.Run(() =>
            {
                var panel = new SFObjectPanel<RenraNexObject>(vm);
                var form = Ui.Show(panel);
                var memberForm = panel.Children.OfType<MemberForm>().Single();
                // The first editable TextBox is taken as the name field.
                memberForm.Children.OfType<TextBox>().First(t => !t.ReadOnly).Text = "Stud-A";
                panel.Children.OfType<Button>().Single(b => b.Text == "Update").PerformClick();
                return form;
            });
            // The update finishes after the click, and the test waits for the busy flag to clear.
            Assert.True(Ui.WaitFor(() => !vm.Loading), "the update did not finish");
            Ui.Run(window.Close);

            // The name is read through the project each time, so an object replaced by the command
            // is still found.
            string NameNow() => project.Structures.Get(wall.Id).Members.Get(member.Id).Name;
            Assert.Equal("Stud-A", NameNow());
            // Undo returns true when it reverted a command, here the name change.
            Assert.True(CommandManager.Instance.Undo());
            Assert.Equal("A", NameNow());
        }

        [Fact]
        public void MemberTypeFormLeavesTheMemberTypeUnchangedWhenAWidthIsNotANumber()
        {
            var project = Model.NewProject();
            Model.AddWall(project);
            var memberType = (StudMemberType)project.MemberTypes.Single();
            var vm = new TestViewModel { ActiveProject = project };

            Ui.Run(() =>
            {
                var form = new MemberTypeForm(vm, memberType);
                // The section is set through the enum's integer value, so the dropdown order must
                // match StudSection.
                form.Children.OfType<DropDown>().First().SelectedIndex = (int)RenraNex.Stud.MemberTypes.StudSection.U;
                form.Children.OfType<TextBox>().ElementAt(1).Text = "wide";
                // "wide" is not a number, so building the modified object throws.
                Assert.Throws<FormatException>(() => form.GetModifiedObject());
            });

            // The failed parse must not have written anything into the original member type.
            Assert.Equal(RenraNex.Stud.MemberTypes.StudSection.C, memberType.Section);
        }

        [Fact]
        public void DeletingBothControlsOfAMemberResolvesToOneDelete()
        {
            var member = Model.AddWall(Model.NewProject()).Members.First();
            var tracker = new ControlChangeTracker<Member, object, Guid>();
            foreach (var control in new[] { Guid.NewGuid(), Guid.NewGuid() })
                tracker.Add(new ControlChange<Member, object, Guid>(new RichControlBinding<Member, object, Guid>(null, control, member, member.StructureId), ControlChangeType.Delete));

            // Resolve must collapse them into a single delete of that member.
            Assert.Same(member, Assert.Single(tracker.Resolve().Delete).RenraNexObject);
        }

        /// <summary>Selects the step with this label in the step library, as a click on it does.</summary>
        private static void Pick(TreeGridView steps, string label)
        {
            // The data store's root holds sections, and each section holds steps whose label is in
            // column 0.
            var root = (TreeGridItem)steps.DataStore;
            foreach (TreeGridItem section in root.Children)
                foreach (TreeGridItem step in section.Children)
                    if ((string)step.Values[0] == label)
                    {
                        // The section is expanded and the view reloaded before the step is
                        // selected. Assert.Same checks that the selection took.
                        section.Expanded = true;
                        steps.ReloadData();
                        steps.SelectedItem = step;
                        Assert.Same(step, steps.SelectedItem);
                        return;
                    }
            // Reached only when no section has a step with this label.
            throw new InvalidOperationException("No step " + label);
        }
    }
}
