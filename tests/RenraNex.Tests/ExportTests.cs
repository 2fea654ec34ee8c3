// Member trees and schedules to CSV, fabrication export to Howick CSV and its import, FrameCAD XML import.
using RenraNex.IO.Export;
using RenraNex.IO.Export.Schedules.Members;
using RenraNex.IO.Export.Schedules.Members.Columns;
using RenraNex.IO.Export.Trees;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.Members;
using RenraNex.Stud.IO.Export.FrameCad;
using RenraNex.Stud.IO.FrameCad;
using RenraNex.Stud.IO.FrameCad.Domain.FromSpec;
using RenraNex.Stud.IO.FrameCad.Domain.ToSpec;
using RenraNex.Stud.IO.FrameCad.Domain.ToSpec.FrameSpecStrategies;
using RenraNex.Stud.IO.FrameCad.Xml.V1.Document;
using RenraNex.Stud.IO.Import.Csv;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.DataStructures.Trees.Tables.Render;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using Xunit;

namespace RenraNex.Tests
{
    /// <summary>
    /// Every test first opens a new active project through Fixture, so S350, its machine and the
    /// connection types are read from that project; the fixture turns off test parallelization
    /// because all tests share that one active project.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// Returns a path that is new on every call, made unique by a GUID in "N" form (32 hex
        /// digits, no dashes); it is not created here, so tests that write into it call
        /// Directory.CreateDirectory first.
        /// </summary>
        private static string TempDir() => Path.Combine(Path.GetTempPath(), "renranex-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Groups the structure's members by structure, then by member type, and renders the
        /// resulting table to CSV with name, type, length and quantity columns; with an empty set
        /// of totals depths the only rows are leaf rows, which is what the row counts in the tests
        /// rely on.
        /// </summary>
        private static STUDIO.Core.Export.CSV Schedule(RenraNex.Structures.Structure structure, bool combine)
        {
            // The order of the ops sets the order of the group columns in the output, which is why
            // the header checked in the first test begins "Structure,MemberType".
            var tree = MemberTreeFactory.FromAssembly(structure, new List<ITreeOp<Member>> { new GroupByStructure(), new GroupByMemberType() });
            var factory = new MemberTableFactory
            {
                CombineLikeMembers = combine,
                Options = new TableOptions { TotalsDepths = new HashSet<int>(), IncludeLeaves = true },
                Columns = new List<ITableColumn<Member, MemberScheduleArgs>> { new MemberNameColumn(), new MemberTypeColumn(), new MemberLengthColumn("FI16"), new MemberQuantityColumn() },
            };
            return TableCsvRenderer.Render(factory.CreateTable(tree));
        }

        [Fact]
        public void MemberTreeGroupedByMemberTypeRendersAScheduleToCsv()
        {
            Fixture.NewProject();
            // Like members (same name, type, length and operations) combine into one row.
            var members = new List<Member> { Fixture.Stud(0, 0, 0, 2400, "S"), Fixture.Stud(600, 0, 600, 2400, "S"), Fixture.Stud(0, 0, 600, 0, "P") };
            var structure = Fixture.Build(members, connect: false);

            var csv = Schedule(structure, combine: true);
            string dir = TempDir();
            // The name becomes the file name, so the file is read back as sched.csv.
            csv.Name = "sched";
            csv.Export(dir);

            var lines = File.ReadAllLines(Path.Combine(dir, "sched.csv"));
            // MemberType appears twice: first as the grouping column, then as the value of
            // MemberTypeColumn.
            Assert.Equal("Structure,MemberType,Name,MemberType,Length,Quantity", lines[0]);
            Assert.Equal(2, lines.Length - 1);
            // Each data row sits under structure S1 and member type group S350, because every
            // member built by Fixture.Stud takes S350.
            Assert.All(lines.Skip(1), l => Assert.StartsWith("S1,S350,", l));
            // Sorting the quantities makes the check independent of row order: one row has 2 (the
            // S studs) and the other has 1 (the P plate).
            Assert.Equal(new[] { "1", "2" }, lines.Skip(1).Select(l => l.Split(',').Last()).OrderBy(q => q));
        }

        [Fact]
        public void WithoutCombiningEveryMemberIsItsOwnRow()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: false);
            var csv = Schedule(structure, combine: false);
            // Nothing is combined, so the rows are one per member: studs A and B plus plate C.
            Assert.Equal(3, csv.Rows.Count);
        }

        [Fact]
        public void CombiningLikeMembersKeepsTheSubGroupsBesideTheLeaves()
        {
            Fixture.NewProject();
            var m = Fixture.ThreeMembers();
            // Build is called only for what it does to the members; the structure it returns is
            // not used.
            Fixture.Build(m, connect: false);
            var sub = new STUDIO.Core.DataStructures.Trees.GroupNodeBase<Member>("C", "Part", new[] { new STUDIO.Core.DataStructures.Trees.LeafNode<Member>("C", m[2]) });
            // The root holds leaf A beside a sub-group that is also labelled "C" and holds the
            // plate m[2].
            var root = new STUDIO.Core.DataStructures.Trees.GroupNodeBase<Member>("S1", "Structure", new STUDIO.Core.DataStructures.Trees.Node<Member>[] { new STUDIO.Core.DataStructures.Trees.LeafNode<Member>("A", m[0]), sub });
            new RenraNex.IO.Export.Schedules.Members.Utilities.CombineTerminalDuplicatesOp().Apply(root);
            // Combining duplicate terminals leaves the sub-group in place next to the leaf, rather
            // than merging it into the leaf or dropping it.
            Assert.Equal(new[] { "A", "C" }, root.Children.Select(n => n.Label));
        }

        [Fact]
        public void HowickCsvFromFabricationExportReadsBackToTheSameLengths()
        {
            Fixture.NewProject();
            // Unlike the schedule tests, the members are connected, and the export below is
            // expected to contain DIMPLE operations.
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            var tree = MemberTreeFactory.FromAssembly(structure, new List<ITreeOp<Member>> { new GroupByStructure() });

            string dir = TempDir();
            // The pattern fills in the structure and machine names, so S1 exported for the Howick
            // FRAMA 3200 machine gives "S1_Howick FRAMA 3200.csv".
            var export = FabExport.FromTree(tree, new FabExportOptions(dir) { FilePathPattern = "{Structure}_{Machine}" });
            Directory.CreateDirectory(dir);
            export.Export();

            // The search also looks in subfolders; Assert.Single fails if the export wrote zero
            // files or more than one.
            var file = Assert.Single(Directory.GetFiles(dir, "*.csv", SearchOption.AllDirectories));
            Assert.Equal("S1_Howick FRAMA 3200.csv", Path.GetFileName(file));
            string csv = File.ReadAllText(file);
            // No ExportUnits is set in this test, so the file is expected to start with the
            // millimetre unit line.
            Assert.StartsWith("UNIT,MILLIMETRE", csv);
            Assert.Contains("DIMPLE", csv);

            // The importer places members on the XZ plane at the origin, the plane Fixture.Stud
            // builds members in, with S350 as its only member type and millimetres as its units.
            var imported = new HowickCsvImporter(new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1)), new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(csv);
            // Lengths are rounded to 0.1 and sorted, so the import does not have to keep the
            // exported member order.
            Assert.Equal(structure.Members.Select(m => Math.Round(m.Length, 1)).OrderBy(l => l),
                         imported.Members.Select(m => Math.Round(m.Length, 1)).OrderBy(l => l));
            Assert.All(imported.Members, m => Assert.Equal(Fixture.S350.Id, m.MemberTypeId));
            // A DIMPLE row in the file comes back as an operation named "Dimple".
            Assert.Contains(imported.Members.SelectMany(m => m.Operations), o => o.Name == "Dimple");
        }

        /// <summary>
        /// Exports one structure grouped by structure, with default options and no file path
        /// pattern, and returns the text of the single CSV written.
        /// </summary>
        private static string ExportOne(RenraNex.Structures.Structure structure)
        {
            string dir = TempDir();
            var tree = MemberTreeFactory.FromAssembly(structure, new List<ITreeOp<Member>> { new GroupByStructure() });
            var export = FabExport.FromTree(tree, new FabExportOptions(dir));
            Directory.CreateDirectory(dir);
            export.Export();
            return File.ReadAllText(Assert.Single(Directory.GetFiles(dir, "*.csv", SearchOption.AllDirectories)));
        }

        /// <summary>
        /// Gets the exporter from S350's machine; both casts throw if the machine is not a
        /// StudMachine or its exporter is not a HowickExporter. Properties set on the result change
        /// how the current project's machine exports.
        /// </summary>
        private static RenraNex.Stud.IO.Export.HowickExporter Howick()
            => (RenraNex.Stud.IO.Export.HowickExporter)((RenraNex.Stud.Machines.StudMachine)Fixture.S350.Machine).MemberExporter;

        /// <summary>
        /// Compares sorted lengths pair by pair within the tolerance; the count check comes first
        /// so the index into b stays in range.
        /// </summary>
        private static void AssertSameLengths(RenraNex.Structures.Structure expected, RenraNex.Structures.Structure actual, double tolerance)
        {
            var a = expected.Members.Select(m => m.Length).OrderBy(l => l).ToList();
            var b = actual.Members.Select(m => m.Length).OrderBy(l => l).ToList();
            Assert.Equal(a.Count, b.Count);
            for (int i = 0; i < a.Count; i++) Assert.Equal(a[i], b[i], tolerance);
        }

        /// <summary>
        /// Origin with X and Z axes, the wall plane that the fixture's members lie in.
        /// </summary>
        private static readonly Plane WorldXZ = new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1));

        [Fact]
        public void HowickCsvInInchesReadsBackToTheSameMillimetres()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            Howick().ExportUnits = LengthUnits.Inches;

            string csv = ExportOne(structure);

            Assert.StartsWith("UNIT,INCH", csv);
            var imported = new HowickCsvImporter(WorldXZ, new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(csv);
            // The tolerance here is 0.02 mm, compared with 0.001 in the version 2 test.
            AssertSameLengths(structure, imported, 0.02);
        }

        [Fact]
        public void HowickCsvInInchesPlacesTheMembersOnAFramePlaneAwayFromTheOrigin()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            Howick().ExportUnits = LengthUnits.Inches;
            string csv = ExportOne(structure);
            // Same axes as WorldXZ, with the origin moved to (1000, 0, 500).
            var frame = new Plane(new Point3d(1000, 0, 500), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1));

            var atOrigin = new HowickCsvImporter(WorldXZ, new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(csv);
            var onFrame = new HowickCsvImporter(frame, new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(csv);

            // Zip pairs the members by import order, which is the same for both imports because
            // they parse the same text; every start point must move by exactly the frame's origin.
            Assert.All(atOrigin.Members.Zip(onFrame.Members, (a, b) => b.Axis.Start - a.Axis.Start), shift =>
            {
                Assert.Equal(1000, shift.X, 6);
                Assert.Equal(0, shift.Y, 6);
                Assert.Equal(500, shift.Z, 6);
            });
        }

        [Fact]
        public void HowickCsvInInchesPutsTheOperationsBackWhereTheyWere()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            Howick().ExportUnits = LengthUnits.Inches;

            var imported = new HowickCsvImporter(WorldXZ, new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(ExportOne(structure));

            // Turns each dimple's Location, a fraction along the member, into a distance: 0.5 on a
            // 2400 member gives 1200. The distances from all members are pooled and sorted.
            List<double> DimplesAlong(RenraNex.Structures.Structure s) => s.Members.SelectMany(m => m.Operations.Where(o => o.Name == "Dimple").Select(o => o.Location * m.Length)).OrderBy(d => d).ToList();
            var expected = DimplesAlong(structure);
            // This guard keeps the comparisons below from passing with no dimples at all.
            Assert.NotEmpty(expected);
            Assert.Equal(expected.Count, DimplesAlong(imported).Count);
            Assert.All(expected.Zip(DimplesAlong(imported), (a, b) => a - b), d => Assert.True(Math.Abs(d) < 0.1));
        }

        [Fact]
        public void KitSorterKeepsAKitMadeWithOneStackPerMember()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(new List<Member> { Fixture.Stud(0, 0, 0, 2400, "A") }, connect: false);
            // With both conditions false, no member is forced to the top or excluded; the test
            // only checks that sorting a single-member structure returns a result.
            var sorter = new RenraNex.Stud.IO.Export.Ordering.KitSorter(new RenraNex.Stud.QC.WebRemovals.DisengagedRollers(6, 300, 4, 3))
            {
                ForceToTop = new STUDIO.Core.Conditions.Primitives.FalseCondition<Member>(),
                Exclude = new STUDIO.Core.Conditions.Primitives.FalseCondition<Member>(),
            };
            Assert.NotNull(sorter.Execute(structure));
        }

        [Fact]
        public void HowickCsvVersion2CarriesTheSectionAndReadsBack()
        {
            Fixture.NewProject();
            var structure = Fixture.Build(Fixture.ThreeMembers(), connect: true);
            Howick().UseCsvVersion2 = true;

            string csv = ExportOne(structure);

            // Setting UseCsvVersion2 adds a version line to the file.
            Assert.Contains("VERSION,2.0", csv);
            var imported = new HowickCsvImporter(WorldXZ, new[] { Fixture.S350 }, LengthUnits.Millimeters).ImportFromString(csv);
            AssertSameLengths(structure, imported, 0.001);
            // The section written in version 2 is matched back to S350 on import.
            Assert.All(imported.Members, m => Assert.Equal(Fixture.S350.Id, m.MemberTypeId));
        }

        [Fact]
        public void MembersWhoseTypeHasNoMachineAreLeftOutOfTheFabricationExport()
        {
            var project = Fixture.NewProject();
            // The dimensions match S350's (88.9, 41.3, 12.7, 1.09), so the only difference between
            // the two types is that no machine is set on this one.
            var loose = new StudMemberType(88.9, 41.3, 12.7, 1.09, LengthUnits.Millimeters) { Name = "Loose" };
            project.AddAsset<RenraNex.Members.IMemberType>(loose);
            var members = Fixture.ThreeMembers();
            var extra = Fixture.Stud(300, 0, 300, 2400, "X");
            extra.MemberTypeId = loose.Id;
            members.Add(extra);
            // Built with the constructor instead of Fixture.Build, so it has no connections and is
            // not added to the project's structures.
            var structure = new RenraNex.Structures.Structure(members, new[] { Fixture.S350.Id, loose.Id }, new Guid[0], new List<RenraNex.Connections.Connection>()) { Name = "S1" };
            structure.Regenerate();

            var tree = MemberTreeFactory.FromAssembly(structure, new List<ITreeOp<Member>> { new GroupByStructure() });
            // Only the export data is built; nothing is written to the directory, and Single
            // requires exactly one data entry.
            var data = Assert.Single(FabExport.FromTree(tree, new FabExportOptions(TempDir())).Data);
            string text = data.GetExportDataString();
            Assert.Contains("COMPONENT,A,", text);
            // Member A, which uses S350, is written, while member X of the machineless type is
            // left out.
            Assert.DoesNotContain("COMPONENT,X,", text);
        }

        /// <summary>
        /// Derives from the generator only to call its IsParallelToView and IsPerpToView helpers;
        /// Generate is never called here. Check returns the pair [parallel, perpendicular].
        /// </summary>
        private class PlanarCheck : RenraNex.Drawings.Assemblies.PlanarAssemblyDrawingGenerator
        {
            public override IEnumerable<STUDIO.Core.Drawings.IDrawingElement> Generate(RenraNex.Assemblies.IPlanarAssembly item, STUDIO.Core.Drawings.ViewSettings view) => throw new NotSupportedException();
            public static bool[] Check(RenraNex.Assemblies.IPlanarAssembly item, Plane view) => new[] { IsParallelToView(item, new(view)), IsPerpToView(item, new(view)) };
        }

        [Fact]
        public void AFrameIsParallelToAViewOfItsOwnPlaneAndPerpendicularToASideView()
        {
            var frame = new RenraNex.Assemblies.Frame(Plane.XY);
            Assert.Equal(new[] { true, false }, PlanarCheck.Check(frame, Plane.XY));
            // A plane built from a point and one vector takes that vector as its normal, so this
            // view faces along X and looks at the XY frame edge-on.
            Assert.Equal(new[] { false, true }, PlanarCheck.Check(frame, new Plane(Point3d.Origin, Vector3d.WorldX)));
        }
    }
}
