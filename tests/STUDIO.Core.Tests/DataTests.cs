// Serialization, tables, trees and CSV as the project JSON and the schedules use them.
using System.Text.Json;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.DataStructures;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Builder;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;
using STUDIO.Core.DataStructures.Trees.Tables.Render;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Serialization;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Serialization.TypeSerialization;
using STUDIO.Core.Utility.Interfaces;
using Xunit;

namespace STUDIO.Core.Tests
{
    /// <summary>
    /// The attribute on the interface sends every IPiece-typed property and list element through
    /// the discriminated converter. Each piece is therefore written with a "$type" entry, as the
    /// assertions below check.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IPiece>))]
    public interface IPiece
    {
        double Size { get; }
    }

    [JsonDerivedType(typeof(Plate), "STUDIO.Core.Tests.Plate")]
    public class Plate : IPiece
    {
        public double Size { get; }
        public string Grade { get; }

        /// <summary>
        /// Plate's properties are get-only. Reading JSON builds it through this constructor, with
        /// its parameters matched to the size and grade properties by name.
        /// </summary>
        [JsonConstructor]
        public Plate(double size, string grade) { Size = size; Grade = grade; }
    }

    [JsonTypeAlias("STUDIO.Core.Tests.OldBolt")]
    [JsonTypeAlias("STUDIO.Core.Tests.Bolt", Preferred = true)]
    public class Bolt : IPiece
    {
        public double Size { get; set; }
    }

    // Holds pieces of its own, so the converter meets itself inside a concrete value.
    [JsonDerivedType(typeof(Kit), "STUDIO.Core.Tests.Kit")]
    public class Kit : IPiece
    {
        /// <summary>
        /// A Kit holds IPieces of its own, so the converter must handle pieces nested inside a
        /// concrete piece.
        /// </summary>
        public List<IPiece> Pieces { get; set; } = new List<IPiece>();
        [JsonIgnore] public double Size => Pieces.Sum(p => p.Size);
    }

    public class Stud : Identifiable
    {
        /// <summary>
        /// Each new stud gets a fresh id. The table test reuses ids on purpose to replace items in
        /// place.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string Wall { get; set; }
        public double Length { get; set; }
    }

    public class DataTests
    {
        /// <summary>
        /// One property for each kind of value the assertions below read back: discriminated
        /// pieces, curves, a condition tree, a ray-line strategy union, a Type and a colour.
        /// </summary>
        public class Holder
        {
            public List<IPiece> Pieces { get; set; }
            public List<Curve> Curves { get; set; }
            public ICondition<string> Filter { get; set; }
            public IRayLineStrategy Strategy { get; set; }
            [JsonConverter(typeof(TypeJsonConverter))] public Type Kind { get; set; }
            /// <summary>
            /// The colour goes through ColorJsonConverter. The round trip is compared by ToArgb, so
            /// alpha (128 here) must survive.
            /// </summary>
            [JsonConverter(typeof(ColorJsonConverter))] public System.Drawing.Color Colour { get; set; }
        }

        public class LongerThan : Condition<string>
        {
            public int Min { get; set; }
            public LongerThan(int min) { Min = min; }
            /// <summary>
            /// This is a strict length test on strings, separate from the part condition in
            /// ConditionsTests.
            /// </summary>
            public override bool Check(string value) => value.Length > Min;
        }

        [Fact]
        public void DiscriminatedListRoundTripsWithConcreteTypesAndReadsAlias()
        {
            // The holder mixes nesting levels: a kit inside the piece list, a Not inside an And,
            // and two strategies inside a Union.
            var holder = new Holder
            {
                Pieces = new List<IPiece> { new Plate(6, "S355"), new Bolt { Size = 12 }, new Kit { Pieces = { new Bolt { Size = 1 }, new Plate(2, "A") } } },
                Curves = new List<Curve> { new Line(new Point3d(0, 0, 0), new Point3d(1, 2, 3)), new Polyline(new Triple[] { new Point3d(0, 0, 0), new Point3d(4, 0, 0), new Point3d(4, 4, 0) }) },
                Filter = new AndCondition<string>(new LongerThan(2), new NotCondition<string>(new LongerThan(5))),
                Strategy = new Union(new List<IRayLineStrategy> { new FixedLength(300, true), new SpanOrigin() }),
                Kind = typeof(Plate),
                Colour = System.Drawing.Color.FromArgb(128, 10, 20, 30),
            };
            // Default options are used. Every converter involved comes from attributes on the
            // types or properties.
            string json = JsonSerializer.Serialize(holder);
            Assert.Contains("\"$type\":\"STUDIO.Core.Tests.Plate\"", json);
            Assert.Contains("\"$type\":\"STUDIO.Core.Tests.Bolt\"", json);  // the preferred alias is written

            var back = JsonSerializer.Deserialize<Holder>(json);
            var plate = Assert.IsType<Plate>(back.Pieces[0]);
            Assert.Equal((6.0, "S355"), (plate.Size, plate.Grade));
            Assert.Equal(12, Assert.IsType<Bolt>(back.Pieces[1]).Size);
            var kit = Assert.IsType<Kit>(back.Pieces[2]);
            Assert.IsType<Bolt>(kit.Pieces[0]);
            // The kit's size is recomputed as 1 + 2 from its two nested pieces.
            Assert.Equal(3, kit.Size);

            var line = Assert.IsType<Line>(back.Curves[0]);
            Assert.Equal(new Point3d(1, 2, 3), line.End);
            // The polyline runs 4 along X, then 4 along Y, for a total length of 8, checked to 9
            // decimals.
            Assert.Equal(8, Assert.IsType<Polyline>(back.Curves[1]).Length, 9);

            Assert.IsType<AndCondition<string>>(back.Filter);
            // The filter means longer than 2 and not longer than 5. "ab" (2) fails the first part,
            // "abcd" (4) passes, and "abcdef" (6) fails the negation.
            Assert.Equal(new[] { false, true, false }, new[] { "ab", "abcd", "abcdef" }.Select(back.Filter.Check));
            var union = Assert.IsType<Union>(back.Strategy);
            // Both settings of the fixed-length strategy come back, not only its type.
            Assert.Equal((300.0, true), (Assert.IsType<FixedLength>(union.Strategies[0]).Length, ((FixedLength)union.Strategies[0]).StopAtIntersection));
            Assert.IsType<SpanOrigin>(union.Strategies[1]);
            Assert.Equal(typeof(Plate), back.Kind);                      // type-valued condition settings
            Assert.Equal(holder.Colour.ToArgb(), back.Colour.ToArgb());   // object colours, with transparency

            // Older files name the type by its other alias.
            var old = JsonSerializer.Deserialize<List<IPiece>>("[{\"$type\":\"STUDIO.Core.Tests.OldBolt\",\"Size\":8}]");
            // A file written with the non-preferred alias still reads as a Bolt.
            Assert.Equal(8, Assert.IsType<Bolt>(Assert.Single(old)).Size);
            // An unknown discriminator throws a JsonException; the element is not skipped.
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<List<IPiece>>("[{\"$type\":\"No.Such.Type\",\"Size\":8}]"));
        }

        [Fact]
        public void TableRaisesEventsAndKeepsIds()
        {
            // The log records the order of events and what the table shows while each event runs.
            var log = new List<string>();
            var table = new Table<Stud>();
            // The handler reads the item back by id, which only works if the item is already
            // stored when the add event fires.
            table.OnAddItem += (s, id) => log.Add("add " + table.Get(id).Name);
            table.OnReplaceItem += (s, id) => log.Add("replace " + table.Get(id).Name);
            // The log shows "gone", so the item has already left the table when the remove event
            // fires.
            table.OnRemoveItem += (s, id) => log.Add("remove " + (table.Contains(id) ? "still there" : "gone"));
            table.OnClear += s => log.Add("clear");

            var a = new Stud { Name = "A" }; var b = new Stud { Name = "B" }; var c = new Stud { Name = "C" };
            table.AddRange(new[] { a, b, c });
            // Adding an item whose id is held, or replacing by id, keeps the place in the order.
            table.Add(new Stud { Id = a.Id, Name = "A2" });
            // b2 shares b's id, so Replace targets b's slot.
            var b2 = new Stud { Id = b.Id, Name = "B2" };
            table.Replace(b2);
            // A2 and B2 keep positions 0 and 1. Adding A2 under a held id is logged as "replace
            // A2", not as an add.
            Assert.Equal(new[] { "A2", "B2", "C" }, table.Select(s => s.Name));
            Assert.True(table.TryGet(b.Id, out var found) && found == b2);
            // An id that is not in the table changes nothing and raises no event: the expected log
            // has no entry for it.
            table.Replace(new Stud { Name = "not in table" });

            Assert.True(table.Remove(a));
            // a's id is already gone, so this returns false. Only one remove event appears in the
            // log.
            Assert.False(table.Remove(a.Id));
            Assert.False(table.TryGet(a.Id, out _));
            // C moves from the end to index 0, leaving C, B2.
            table.MoveToIndex(c.Id, 0);
            Assert.Equal(new[] { "C", "B2" }, table.Select(s => s.Name));

            // A table travels in JSON as an array and comes back with the same ids.
            var back = JsonSerializer.Deserialize<Table<Stud>>(JsonSerializer.Serialize(table));
            // Both the ids and their order survive the JSON round trip.
            Assert.Equal(table.Select(s => s.Id), back.Select(s => s.Id));
            Assert.True(back.Contains(c.Id));

            // The table still holds two items, but the log shows a single "clear" and no per-item
            // remove events.
            table.Clear();
            Assert.Empty(table);
            Assert.Equal(new[] { "add A", "add B", "add C", "replace A2", "replace B2", "remove gone", "clear" }, log);
        }

        /// <summary>
        /// Leaves are grouped by Wall. "Wall" becomes the level name of the group nodes, as the
        /// LevelNames check and ExtractBranchesByLevelName("Wall") show.
        /// </summary>
        private class GroupByWall : GroupLeaves<Stud, string>
        {
            public GroupByWall() : base("Group By Wall", "Wall") { }
            protected override string GetKey(Stud item) => item.Wall;
        }

        /// <summary>
        /// The names are unsorted and spread over two walls. One name contains a comma, to test CSV
        /// quoting, and one length is fractional.
        /// </summary>
        private static readonly Stud[] Studs =
        {
            new Stud { Name = "S3", Wall = "W1", Length = 2400 },
            new Stud { Name = "S1", Wall = "W2", Length = 1200.5 },
            new Stud { Name = "S2, left", Wall = "W1", Length = 900 },
            new Stud { Name = "S0", Wall = "W1", Length = 300 },
        };

        /// <summary>
        /// The ops run in list order: group by wall, then sort by ordinal name inside each group.
        /// The root is named Frame, and getName supplies each leaf's path segment.
        /// </summary>
        private static Tree<Stud> BuildTree() => TreeFactory.Build(
            items: Studs,
            ops: new List<ITreeOp<Stud>> { new GroupByWall(), new SortItems<Stud>((x, y) => string.CompareOrdinal(x.Name, y.Name), "Sort") },
            name: "Frame",
            type: "Structure",
            assembly: null,
            getName: s => s.Name);

        [Fact]
        public void TreeGroupedThenSortedGivesPaths()
        {
            var tree = BuildTree();
            var leaves = tree.Root.DescendantsOfType<Stud, LeafNode<Stud>>().ToList();
            // Groups stand where their first item stood; items are sorted inside each group.
            Assert.Equal(new[] { "Frame/W1/S0", "Frame/W1/S2, left", "Frame/W1/S3", "Frame/W2/S1" }, leaves.Select(l => l.GetPath().ToString()));
            // The root level takes its name from the type argument, "Structure", and the group
            // level from GroupByWall, "Wall".
            Assert.Equal(new[] { "Structure", "Wall" }, leaves[0].GetPath().LevelNames.Take(2));
            // Enumerating the tree yields items in leaf order, not in the input array's order.
            Assert.Equal(new[] { "S0", "S2, left", "S3", "S1" }, tree.Select(s => s.Name));

            var branches = tree.ExtractBranchesByLevelName("Wall").ToList();
            // W1 holds S0, S2 and S3, and W2 holds only S1.
            Assert.Equal(new[] { 3, 1 }, branches.Select(t => t.Count()));
        }

        private class NameColumn : BasicColumn<Stud, string>
        {
            public NameColumn() : base("Name") { }
            public override string GetVal(Stud item, TreePath path, IColumnArgs args) => item.Name;
            /// <summary>
            /// A totals row shows "Total " plus the group's path, such as "Total Frame/W1".
            /// </summary>
            public override string GetAggregate(IEnumerable<Stud> items, TreePath path, IColumnArgs args) => "Total " + path;
        }

        private class LengthColumn : BasicColumn<Stud, double>
        {
            public LengthColumn() : base("Length") { }
            public override double GetVal(Stud item, TreePath path, IColumnArgs args) => item.Length;
            /// <summary>
            /// Totals sum the lengths in the group: W1 gives 300 + 900 + 2400 = 3600.
            /// </summary>
            public override double GetAggregate(IEnumerable<Stud> items, TreePath path, IColumnArgs args) => items.Sum(i => i.Length);
        }

        private class StudTableBuilder : TreeTableBuilder<Stud, IColumnArgs>
        {
            /// <summary>
            /// The columns ignore their args, so null is enough here.
            /// </summary>
            protected override IColumnArgs ColumnArgs => null;
        }

        [Fact]
        public void TwoColumnTableRendersCsv()
        {
            // Totals are requested at depth 1 only, giving one row after each wall group. There is
            // no row for the Frame root at depth 0.
            var table = new StudTableBuilder().Build(
                root: BuildTree().Root,
                columns: new List<ITableColumn<Stud, IColumnArgs>> { new NameColumn(), new LengthColumn() },
                options: new TableOptions { TotalsDepths = new HashSet<int> { 1 } },
                getName: s => s.Name);
            // The renderer separates fields with commas, ends rows with CRLF, and quotes "S2,
            // left" because of its comma.
            string csv = TableCsvRenderer.Render(table).GetExportDataString();
            Assert.Equal(
                "Name,Length\r\n" +
                "S0,300\r\n" +
                "\"S2, left\",900\r\n" +
                "S3,2400\r\n" +
                "Total Frame/W1,3600\r\n" +
                "S1,1200.5\r\n" +
                "Total Frame/W2,1200.5\r\n", csv);
        }
    }
}
