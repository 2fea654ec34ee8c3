/*
 * Runs one short test per sandbox Grasshopper job: a strut spec written to JSON and imported back
 * as a structure, a staggered noggin, a work package exported to a folder, and a domain split.
 * Each test fills a component's inputs with Set, solves it with SolveBehindSignIn or Solve, and
 * reads results with Out, chaining one component's output into the next one's input. S350 and Wall
 * are the shared fixtures that KBracingTests and RuleTests also pull in through a static import.
 */
using RenraNex.GH.Tests;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Sandbox.GH.Mellafen.Components;
using RenraNex.Sandbox.GH.Unistrut.Components;
using RenraNex.Sandbox.GH.WallSplit.Components;
using RenraNex.Sandbox.GH.WorkPackages.Components;
using RenraNex.Stud.MemberTypes;
using RenraNex.Structures;
using Rhino.Geometry;
using STUDIO.Core.Export;
using STUDIO.GH.Params;
using Xunit;
using StudioLine = STUDIO.Core.Geometry.Line;
using StudioPoint = STUDIO.Core.Geometry.Point3d;
using StudioVector = STUDIO.Core.Geometry.Vector3d;

namespace RenraNex.Sandbox.GH.Tests
{
    /// <summary>One short test a job, each component solved behind the sign-in check or by the host.</summary>
    public class JobTests
    {
        /// <summary>
        /// Height defaults to 41.3, the value the noggin offset expectations are built from, and
        /// the length units follow the active project.
        /// </summary>
        internal static StudMemberType S350(double height = 41.3) =>
            new StudMemberType(88.9, height, 12.7, 1.09, RenraNexProject.ActiveProject.LengthUnits) { Name = "S350" };

        /// <summary>Vertical studs at the given x positions, 2400 high, in one structure.</summary>
        internal static Structure Wall(IMemberType type, params double[] xs)
        {
            // Every stud is a vertical 2400 line at one of the given x values, and all of them
            // share the one member type registered on the builder.
            var builder = new StructureBuilder();
            builder.AddMembers(xs.Select(x => new Member(new StudioLine(new StudioPoint(x, 0, 0), new StudioPoint(x, 0, 2400)), "Stud", new StudioVector(0, -1, 0)) { MemberType = type }));
            builder.AddMemberTypes(new[] { type });
            builder.SetStructureName("W1");
            return builder.GetStructure();
        }

        [Fact]
        public void StrutSpecFromATaggedAxisAndPunchImportsAsAStructure()
        {
            var spec = new CreateStrutProject_Component();
            // Input 0 takes the geometry list and input 1 the tag list, paired by position: the
            // line gets the AXIS tag and the point at its middle gets the PUNCH tag.
            spec.Set(0, new LineCurve(new Point3d(0, 0, 0), new Point3d(1000, 0, 0)), new Point3d(500, 0, 0));
            spec.Set(1, "AXIS_M1_P1000_0_0_0,0,1_A1", "PUNCH_HOLE");
            spec.SolveBehindSignIn();
            string json = spec.Out<string>(0).Single();
            // The JSON is only checked for the assembly name and the punch type before it is fed
            // to the importer.
            Assert.Contains("\"A1\"", json);
            Assert.Contains("\"HOLE\"", json);

            var import = new ImportStrutProject_Component();
            import.Set(0, json);
            import.SolveBehindSignIn();

            var structure = import.Out<Structure>(0).Single();
            Assert.Equal("A1", structure.Name);
            var member = structure.Members.Single();
            Assert.Equal("M1", member.Name);
            Assert.Equal(new Guid("ea04841f-3618-4968-ab36-e09bf84c86e7"), member.MemberTypeId);
            Assert.Equal("P1000", member.Attributes["Profile"]);
            // The axis runs from x 0 to 1000, so the member is 1000 long.
            Assert.Equal(1000, member.Length, 6);
            var punch = Assert.IsType<Machine1dPunch>(member.Operations.Single());
            Assert.Equal("HOLE", punch.Name);
            Assert.Equal(0.5, punch.Location, 6); // halfway, as a normalized parameter
        }

        [Fact]
        public void StaggeredNogginOnTwoStudsSitsAtTheOffsetAboveOrBelowTheLine()
        {
            var type = S350();
            var noggin = new AddStaggeredNoggin_Component();
            noggin.Set("Structure", new GH_Structure(Wall(type, 0, 600)));
            noggin.Set("Lines", new Line(new Point3d(-100, 0, 1200), new Point3d(700, 0, 1200)));
            noggin.Set("Offset", 100.0);
            noggin.Set("Min Bay Width", 300.0);
            noggin.Set("Member Type", new GH_MemberType(type));
            noggin.Solve();

            Assert.Empty(noggin.Errors());
            var structure = ((GH_Structure)noggin.Out("Structure").Single()).Value;
            // The count is the two studs plus the one noggin that fills the 0 to 600 bay.
            Assert.Equal(3, structure.Members.Count);
            var added = structure.Members.Last();
            Assert.Equal(600, added.Length, 6);
            // The noggin's midpoint must sit 41.3 / 2 + 100 / 2 = 20.65 + 50 = 70.65 away from the
            // line at 1200, on whichever side it goes.
            Assert.Equal(41.3 / 2 + 100 / 2.0, Math.Abs(added.Axis.PointAtParameter(0.5).Z - 1200), 6);
        }

        [Fact]
        public void WorkPackageWithACsvAssetExportsItsFileToTheFolder()
        {
            var csv = new CSV { Name = "members", Header = new CSVRow("Name", "Length") };
            csv.AddRow(new CSVRow("M1", 600));
            var asset = new CreateCsvAsset_Component();
            asset.Set(0, new GH_CSV(csv));
            asset.SolveBehindSignIn();

            var work = new CreateWorkPackage_Component();
            work.Set(0, "WP1");
            work.Set(2, asset.Out(0).ToArray());
            work.SolveBehindSignIn();

            var deconstruct = new DeconstructWorkPackage_Component();
            deconstruct.Set(0, work.Out(0).ToArray());
            deconstruct.SolveBehindSignIn();

            // The folder is fresh under the temp path, and its subfolders do not exist yet, so the
            // export has to create them before members.csv can be read back.
            string folder = Path.Combine(Path.GetTempPath(), "renranex-wp-" + Guid.NewGuid().ToString("N"), "out", "wp");
            var export = new ExportAsset_Component();
            export.Set(0, deconstruct.Out(1).Single());
            export.Set(1, folder);
            export.Set(2, true);
            export.SolveBehindSignIn();

            Assert.True(export.Out<bool>(0).Single());
            // The file name comes from the CSV's Name, members, plus a .csv extension.
            string text = File.ReadAllText(Path.Combine(folder, "members.csv"));
            Assert.Contains("M1", text);
            Assert.Contains("Length", text);
        }

        [Fact]
        public void DomainSplitFillsTheIntervalWithPrototypeCopies()
        {
            var split = new DomainSplit_Component();
            split.Set(0, new Interval(0, 3000));
            split.Set(1, new Interval(0, 1200), new Interval(0, 600));
            split.SolveBehindSignIn();

            var placed = split.Out<Interval>(0).OrderBy(i => i.Min).ToList();
            Assert.NotEmpty(placed);
            // Only the total, the allowed lengths and the contiguity are checked, not the mix: for
            // example, two 1200 copies and one 600 would pass, since 1200 + 1200 + 600 = 3000.
            Assert.Equal(3000, placed.Sum(i => i.Length), 6);
            Assert.All(placed, i => Assert.Contains(i.Length, new[] { 1200.0, 600.0 }));
            for (int i = 1; i < placed.Count; i++) Assert.Equal(placed[i - 1].Max, placed[i].Min, 6);
        }
    }
}
