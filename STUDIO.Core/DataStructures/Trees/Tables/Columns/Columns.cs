// Table columns: a column renders one cell for an item row and one for a group's totals row.
using STUDIO.Core.DataStructures.Trees.Tables;

namespace STUDIO.Core.DataStructures.Trees.Tables.Columns
{
    /// <summary>Arguments shared by all columns of one table build.</summary>
    public interface IColumnArgs { }

    public class ColumnArgs : IColumnArgs { }

    /// <summary>Contravariant, so a column over a base item type serves tables of derived items.</summary>
    public interface ITableColumn<in TItem, in TArgs>
    {
        string Name { get; set; }
        string RenderItem(TItem item, TreePath path, TArgs args);
        string RenderAggregate(IEnumerable<TItem> items, TreePath path, TArgs args);
    }

    public abstract class TableColumn<TItem, TVal, TArgs> : ITableColumn<TItem, TArgs>
    {
        public string Name { get; set; }

        protected TableColumn(string name) { Name = name; }

        public abstract TVal GetVal(TItem item, TreePath path, TArgs args);
        public abstract TVal GetAggregate(IEnumerable<TItem> items, TreePath path, TArgs args);

        /// <summary>Cell text of a value (invariant culture by default).</summary>
        public virtual string RenderVal(TVal value) => value switch
        {
            null => string.Empty,
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => value.ToString(),
        };

        public string RenderItem(TItem item, TreePath path, TArgs args) => RenderVal(GetVal(item, path, args));
        public string RenderAggregate(IEnumerable<TItem> items, TreePath path, TArgs args) => RenderVal(GetAggregate(items, path, args));
    }

    /// <summary>A column that needs no table-specific arguments.</summary>
    public abstract class BasicColumn<TItem, TVal> : TableColumn<TItem, TVal, IColumnArgs>
    {
        protected BasicColumn(string name) : base(name) { }
    }

    /// <summary>Numbers the rows of a table, counting from the start value.</summary>
    public class IndexColumn : BasicColumn<object, int>
    {
        private int _next;
        public int Start { get; set; }

        public IndexColumn(int start = 1) : base("Index") { Start = start; _next = start; }

        /// <summary>Restarts the count (called when a table build begins).</summary>
        public void Reset() => _next = Start;

        public override int GetVal(object item, TreePath path, IColumnArgs args) => _next++;
        public override int GetAggregate(IEnumerable<object> items, TreePath path, IColumnArgs args) => _next++;
    }

    /// <summary>Shows the label of the group at one tree depth (blank below a shallower path).</summary>
    public class LevelColumn<TItem, TArgs> : TableColumn<TItem, string, TArgs>
    {
        public int Depth { get; }

        public LevelColumn(string name, int depth) : base(name) { Depth = depth; }

        public override string GetVal(TItem item, TreePath path, TArgs args) => LabelAt(path);
        public override string GetAggregate(IEnumerable<TItem> items, TreePath path, TArgs args) => LabelAt(path);

        private string LabelAt(TreePath path)
        {
            if (path == null || Depth >= path.Labels.Count) return string.Empty;
            if (path.IsLeaf && Depth == path.Depth) return string.Empty;
            return path.Labels[Depth] ?? string.Empty;
        }
    }

    public static class LevelColumnFactory
    {
        /// <summary>
        /// One level column per depth of group nodes in the tree, named by the level name found at that depth
        /// (else "Level n"). The root level (depth 0) is included only when includeRoot is true.
        /// </summary>
        public static IReadOnlyList<ITableColumn<T, TArgs>> FromTree<T, TArgs>(Node<T> root, bool includeRoot)
        {
            var namesByDepth = new SortedDictionary<int, string>();
            foreach (var group in root.DescendantsOfType<T, GroupNodeBase<T>>())
            {
                int depth = group.Depth - root.Depth;
                if (!namesByDepth.ContainsKey(depth) || namesByDepth[depth] == null) namesByDepth[depth] = group.LevelName;
            }
            return namesByDepth.Where(kv => includeRoot || kv.Key > 0)
                .Select(kv => (ITableColumn<T, TArgs>)new LevelColumn<T, TArgs>(kv.Value ?? $"Level {kv.Key}", kv.Key))
                .ToList();
        }
    }
}
