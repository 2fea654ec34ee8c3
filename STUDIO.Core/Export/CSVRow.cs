// One row of delimiter-separated values.
using System.Collections;
using System.Globalization;

namespace STUDIO.Core.Export
{
    public class CSVRow : IEnumerable<string>
    {
        public List<string> Values { get; set; } = new List<string>();

        public CSVRow() { }
        public CSVRow(params object[] values) { foreach (var v in values ?? Array.Empty<object>()) Add(v); }
        public CSVRow(IEnumerable<object> values) { foreach (var v in values ?? Enumerable.Empty<object>()) Add(v); }
        public CSVRow(List<string> values) { Values.AddRange(values ?? new List<string>()); }

        public void Add(string value) => Values.Add(value ?? string.Empty);
        public void Add(object value) => Values.Add(Format(value));

        public CSVRow Duplicate() => new CSVRow(Values.ToList());

        /// <summary>The row as text, values separated by the delimiter and quoted when needed.</summary>
        public string ToString(string delimiter) => string.Join(delimiter, Values.Select(v => Escape(v, delimiter)));
        public override string ToString() => ToString(",");

        public IEnumerator<string> GetEnumerator() => Values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal static string Format(object value) => value switch
        {
            null => string.Empty,
            string s => s,
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            // GH goo and other wrappers print their value.
            _ => value.ToString(),
        };

        /// <summary>Quotes a value holding the delimiter, a quote or a line break (quotes doubled).</summary>
        public static string Escape(string value, string delimiter)
        {
            value ??= string.Empty;
            bool quote = (!string.IsNullOrEmpty(delimiter) && value.Contains(delimiter)) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0;
            return quote ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
