// A schedule of items: items are added in groups, each group becomes one row (or, with a GroupComparer,
// one row per set of items it holds equal) with one cell per field.
namespace STUDIO.Core.Export
{
    public abstract class Schedule<T>
    {
        public string Name { get; set; }
        public List<Func<IEnumerable<T>, string>> Fields { get; } = new List<Func<IEnumerable<T>, string>>();
        public List<List<T>> Groups { get; } = new List<List<T>>();
        /// <summary>Splits each group into rows of the items it holds equal (none: one row a group).</summary>
        public IComparer<T> GroupComparer { get; set; }
        /// <summary>Orders each group's items before the split, so rows follow their first (least) item.</summary>
        public IComparer<T> OrderComparer { get; set; }

        protected Schedule(string name) { Name = name; }

        /// <summary>Adds one group of items (one row).</summary>
        public void AddRange(IEnumerable<T> items) => Groups.Add(items.ToList());

        public CSV CreateCSV()
        {
            var csv = new CSV { Name = Name };
            csv.Header = new CSVRow(Fields.Select(f => f.Method.Name).ToList());
            foreach (var group in Groups.SelectMany(Rows)) csv.AddRow(new CSVRow(Fields.Select(f => f(group)).ToList()));
            return csv;
        }

        private IEnumerable<List<T>> Rows(List<T> group)
        {
            var rows = new List<List<T>>();
            foreach (var item in OrderComparer == null ? (IEnumerable<T>)group : group.OrderBy(x => x, OrderComparer))
            {
                var row = GroupComparer == null ? rows.FirstOrDefault() : rows.FirstOrDefault(r => GroupComparer.Compare(r[0], item) == 0);
                if (row == null) rows.Add(row = new List<T>());
                row.Add(item);
            }
            return rows;
        }
    }
}
