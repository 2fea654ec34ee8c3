// A delimiter-separated table: optional header row and data rows, exported as Name(.csv).
namespace STUDIO.Core.Export
{
    public class CSV : ExportableData
    {
        public CSVRow Header { get; set; }
        public List<CSVRow> Rows { get; set; } = new List<CSVRow>();
        /// <summary>Separator between values (default ",").</summary>
        public string Delimeter { get; set; } = ",";

        public CSV() : base("CSV", ".csv") { }

        public void AddRow(CSVRow row) => Rows.Add(row);
        public void AddRows(List<CSVRow> rows) => Rows.AddRange(rows);

        public CSV Duplicate() => new CSV
        {
            Name = Name,
            Extension = Extension,
            Delimeter = Delimeter,
            Header = Header?.Duplicate(),
            Rows = Rows.Select(r => r?.Duplicate()).ToList(),
        };

        /// <summary>Header (when set) and rows, one line each, separated by CRLF.</summary>
        public override string GetExportDataString()
        {
            string delimiter = string.IsNullOrEmpty(Delimeter) ? "," : Delimeter;
            var lines = new List<string>();
            if (Header != null) lines.Add(Header.ToString(delimiter));
            lines.AddRange(Rows.Where(r => r != null).Select(r => r.ToString(delimiter)));
            return string.Join("\r\n", lines) + (lines.Count > 0 ? "\r\n" : string.Empty);
        }

        public override string ToString() => $"CSV {Name} ({Rows.Count} rows)";
    }
}
