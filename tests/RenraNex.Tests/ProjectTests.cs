// Installed assets, the web settings, and the .stud project round trip.
using RenraNex.Projects;
using RenraNex.Serialization;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Web;
using Xunit;

namespace RenraNex.Tests
{
    /// <summary>
    /// The library, the active project and the web settings are process-wide, and these tests rely
    /// on the fixture's serial test runs.
    /// </summary>
    public class ProjectTests
    {
        [Fact]
        public void TypeLibraryLoadsTheInstalledAssetsWhenSignedOut()
        {
            var library = TypeLibrary.Instance;
            library.RefreshTypes().Wait();

            // Without sign-in, the library holds only installed assets: exactly one machine and
            // one recipe, and every asset is classed Local.
            var machine = Assert.IsType<StudMachine>(Assert.Single(library.Machines));
            Assert.Equal(88.9, machine.Width);
            Assert.NotNull(machine.GetOperation("Dimple"));
            var s350 = Assert.IsType<StudMemberType>(library.MemberTypes.First(t => t.Name == "S350"));
            // Checked in order: width, height, lip width, material thickness.
            Assert.Equal(new[] { 88.9, 41.3, 12.7, 1.09 }, new[] { s350.Width, s350.Height, s350.LipWidth, s350.MaterialThickness });
            Assert.Equal(StudSection.C, s350.Section);
            Assert.Equal(machine.Id, s350.MachineId);
            Assert.Contains(library.ConnectionTypes, t => t.Name == "Stud In Plane");
            Assert.Equal("R1", Assert.Single(library.Recipes).Name);
            Assert.All(library.AssetClassMap.Values, c => Assert.Equal(AssetClass.Local, c));
        }

        [Fact]
        public void WebSettingsPointAtThisMachineAndCallsNeedSignIn()
        {
            // All three API base URLs point at the local machine.
            Assert.StartsWith("http://127.0.0.1", Api.CachedWebConfig.COMMANDS_API_URL);
            Assert.StartsWith("http://127.0.0.1", Api.CachedWebConfig.TYPESCRIPT_API_URL);
            Assert.StartsWith("http://127.0.0.1", Api.CachedWebConfig.ANALYTICS_API_URL);
            // GetAwaiter().GetResult() rethrows the task's own exception instead of an
            // AggregateException, so IsType can require AuthenticationException itself rather than
            // a type derived from it.
            var error = Assert.ThrowsAny<Exception>(() => Api.Get<string>(Api.ApiType.TypeScriptApi, "GetUserOrganization").GetAwaiter().GetResult());
            Assert.IsType<System.Security.Authentication.AuthenticationException>(error);
        }

        [Fact]
        public void ProjectWithAStructureOfThreeMembersSavesToStudAndLoadsBackEqual()
        {
            var project = Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            project.Name = "Wall_A";
            string dir = Path.Combine(Path.GetTempPath(), "renranex-tests-" + Guid.NewGuid().ToString("N"));

            // The file name comes from the project name, so "Wall_A" gives Wall_A.stud in dir.
            RenraNexIO.SaveProject(project, dir);
            string path = Path.Combine(dir, "Wall_A.stud");
            Assert.True(File.Exists(path));
            var loaded = RenraNexIO.LoadProject(path);

            var back = Assert.Single(loaded.Structures);
            // Ids survive the round trip: the structure's, its members', its connections', and
            // each connection's member list.
            Assert.Equal(structure.Id, back.Id);
            Assert.Equal(structure.Members.Select(m => m.Id).OrderBy(i => i), back.Members.Select(m => m.Id).OrderBy(i => i));
            Assert.All(back.Members, m => Assert.Equal(Fixture.S350.Id, m.MemberTypeId));
            // This guard keeps the connection comparisons from passing with no connections at all.
            Assert.NotEmpty(structure.Connections);
            Assert.Equal(structure.Connections.Select(c => c.Id).OrderBy(i => i), back.Connections.Select(c => c.Id).OrderBy(i => i));
            foreach (var c in structure.Connections)
                Assert.Equal(c.MemberIds.OrderBy(i => i), back.Connections[c.Id].MemberIds.OrderBy(i => i));
            // Member types and machines are compared without sorting, so the load must keep their
            // order.
            Assert.Equal(project.MemberTypes.Select(t => t.Id), loaded.MemberTypes.Select(t => t.Id));
            Assert.Equal(project.Machines.Select(t => t.Id), loaded.Machines.Select(t => t.Id));
            Assert.Contains(loaded.MemberTypes, t => t.Name == "S350" && t.Id == Fixture.S350.Id);
        }

        [Fact]
        public void NewProjectTakesTheShippedDefaultsFromTheLibrary()
        {
            var project = Fixture.NewProject();
            // The new project marks one default member type and two default connection types.
            Assert.Equal("S350", Assert.Single(project.MemberTypes.GetDefaultItems()).Name);
            Assert.Equal(new[] { "Stud Handshake", "Stud In Plane" }, project.ConnectionTypes.GetDefaultItems().Select(t => t.Name).OrderBy(n => n));
            Assert.Contains(project.Machines, m => m.Name == "Howick FRAMA 3200");
            // The library's MemberTypes property and GetTable for IMemberType return the same
            // instance.
            Assert.Same(TypeLibrary.Instance.MemberTypes, TypeLibrary.Instance.GetTable<RenraNex.Members.IMemberType>());
        }

        [Fact]
        public void ChangingTheUnitsOfANewProjectLeavesTheLibraryAndTheNextNewProjectInMillimetres()
        {
            var first = Fixture.NewProject();
            // Only the first project converts its own copies to inches; opening a new project
            // afterwards must not carry the change over.
            first.SetLengthUnits(STUDIO.Core.Geometry.Units.LengthUnits.Inches);
            RenraNexProject.OpenNew();

            Assert.Equal(41.3, TypeLibrary.Instance.MemberTypes.First(t => t.Name == "S350").Height, 6);
            Assert.Equal(88.9, Assert.IsType<StudMachine>(TypeLibrary.Instance.Machines.Single()).Width, 6);
            Assert.Equal(41.3, Fixture.S350.Height, 6);
            // 41.3 mm / 25.4 ≈ 1.626 in and 88.9 mm / 25.4 = 3.5 in, so the first project's copies
            // were converted while the library's were not.
            Assert.Equal(41.3 / 25.4, first.MemberTypes.First(t => t.Name == "S350").Height, 6);
            Assert.Equal(88.9 / 25.4, Assert.IsType<StudMachine>(first.Machines.Single()).Width, 6);
        }

        [Fact]
        public void PostsAlsoNeedSignIn()
        {
            // A POST without sign-in fails the same way a GET does, with AuthenticationException.
            var error = Assert.ThrowsAny<Exception>(() => Api.Post<string>(Api.ApiType.TypeScriptApi, "GetAssets", "{}").GetAwaiter().GetResult());
            Assert.IsType<System.Security.Authentication.AuthenticationException>(error);
        }

        [Fact]
        public void SavedNameIsMadeSafeAndImportBringsTheStructureIntoTheActiveProject()
        {
            var project = Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            // The slash is turned into an underscore in the file name, and Single confirms that
            // only one file is written.
            project.Name = "Wall/A";
            string dir = Path.Combine(Path.GetTempPath(), "renranex-tests-" + Guid.NewGuid().ToString("N"));
            RenraNexIO.SaveProject(project, dir);
            string path = Assert.Single(Directory.GetFiles(dir));
            Assert.Equal("Wall_A.stud", Path.GetFileName(path));

            // Importing into a fresh project through the command manager brings in the one saved
            // structure with the same member ids.
            Fixture.NewProject();
            Assert.True(RenraNex.Commands.CommandManager.Instance.Execute(new RenraNex.Commands.Project.ImportProject(RenraNexIO.LoadProject(path))));

            var imported = Assert.Single(RenraNexProject.ActiveProject.Structures);
            Assert.Equal(structure.Members.Select(m => m.Id).OrderBy(i => i), imported.Members.Select(m => m.Id).OrderBy(i => i));
            // The connected build gave two connections, and both come through the import.
            Assert.Equal(2, imported.Connections.Count);
        }

        [Fact]
        public void LoadProjectRejectsOtherExtensionsAndMissingFiles()
        {
            // GetTempFileName creates an existing empty file without the .stud extension, so the
            // first call fails on the extension; the second path has the extension but the file
            // does not exist.
            string txt = Path.GetTempFileName();
            Assert.Throws<ArgumentOutOfRangeException>(() => RenraNexIO.LoadProject(txt));
            Assert.Throws<FileNotFoundException>(() => RenraNexIO.LoadProject(txt + ".stud"));
        }
    }
}
