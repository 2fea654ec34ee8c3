// A schedule of items: items are added in groups, each group becomes one row with one cell per field.
namespace STUDIO.Core.Export
{
    public abstract class Schedule<T>
    {
        public string Name { get; set; }
        public List<Func<IEnumerable<T>, string>> Fields { get; } = new List<Func<IEnumerable<T>, string>>();
        public List<List<T>> Groups { get; } = new List<List<T>>();

        protected Schedule(string name) { Name = name; }

        /// <summary>Adds one group of items (one row).</summary>
        public void AddRange(IEnumerable<T> items) => Groups.Add(items.ToList());

        public CSV CreateCSV()
        {
            var csv = new CSV { Name = Name };
            csv.Header = new CSVRow(Fields.Select(f => f.Method.Name).ToList());
            foreach (var group in Groups) csv.AddRow(new CSVRow(Fields.Select(f => f(group)).ToList()));
            return csv;
        }
    }
}
