// Turns a tree into a table: one row per leaf (when IncludeLeaves) and, for groups at a depth in
// TotalsDepths, a totals row after the group's rows.
using STUDIO.Core.DataStructures.Trees.Tables;
using STUDIO.Core.DataStructures.Trees.Tables.Columns;

namespace STUDIO.Core.DataStructures.Trees.Tables.Builder
{
    public class TableOptions
    {
        /// <summary>Depths (root = 0) whose groups get a totals row; empty (or -1) for none.</summary>
        public HashSet<int> TotalsDepths { get; set; } = new HashSet<int>();
        /// <summary>Whether item rows are written.</summary>
        public bool IncludeLeaves { get; set; } = true;
    }

    public abstract class TreeTableBuilder<T, TArgs>
    {
        protected abstract TArgs ColumnArgs { get; }

        public Table Build(Node<T> root, IReadOnlyList<ITableColumn<T, TArgs>> columns, TableOptions options, Func<T, string> getName)
        {
            options ??= new TableOptions();
            columns ??= new List<ITableColumn<T, TArgs>>();
            foreach (var c in columns) (c as IndexColumn)?.Reset();
            var table = new Table(root.Label, columns.Select(c => c.Name));
            AddRows(table, root, columns, options, getName, root.Depth);
            return table;
        }

        private void AddRows(Table table, Node<T> node, IReadOnlyList<ITableColumn<T, TArgs>> columns, TableOptions options, Func<T, string> getName, int rootDepth)
        {
            var path = node.GetPath();
            if (node is LeafNode<T> leaf)
            {
                if (options.IncludeLeaves)
                    table.Rows.Add(new TableRow(columns.Select(c => c.RenderItem(leaf.Item, path, ColumnArgs)), path, false, getName != null ? getName(leaf.Item) : leaf.Label));
                return;
            }
            foreach (var child in node.Children) AddRows(table, child, columns, options, getName, rootDepth);
            if (options.TotalsDepths != null && options.TotalsDepths.Contains(node.Depth - rootDepth))
            {
                var items = node.GetItems().ToList();
                table.Rows.Add(new TableRow(columns.Select(c => c.RenderAggregate(items, path, ColumnArgs)), path, true, node.Label));
            }
        }
    }
}
