// A table built from a tree: column names and rows of rendered cells.
namespace STUDIO.Core.DataStructures.Trees.Tables
{
    public class Table
    {
        public string Name { get; set; }
        public List<string> ColumnNames { get; } = new List<string>();
        public List<TableRow> Rows { get; } = new List<TableRow>();

        public Table(string name, IEnumerable<string> columnNames)
        {
            Name = name;
            ColumnNames.AddRange(columnNames);
        }
    }

    public class TableRow
    {
        public List<string> Cells { get; }
        /// <summary>Tree path of the node the row stands for.</summary>
        public TreePath Path { get; }
        /// <summary>True for a totals row of a group, false for an item row.</summary>
        public bool IsTotal { get; }
        public string Label { get; }

        public TableRow(IEnumerable<string> cells, TreePath path, bool isTotal, string label)
        {
            Cells = cells.ToList();
            Path = path;
            IsTotal = isTotal;
            Label = label;
        }
    }
}
