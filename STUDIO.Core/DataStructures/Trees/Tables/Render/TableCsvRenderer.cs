// Renders a table as CSV: the column names as header, then one CSV row per table row.
using STUDIO.Core.Export;

namespace STUDIO.Core.DataStructures.Trees.Tables.Render
{
    public static class TableCsvRenderer
    {
        public static STUDIO.Core.Export.CSV Render(Table table)
        {
            var csv = new STUDIO.Core.Export.CSV { Header = new CSVRow(table.ColumnNames.ToList()) };
            if (!string.IsNullOrEmpty(table.Name)) csv.Name = table.Name;
            foreach (var row in table.Rows) csv.AddRow(new CSVRow(row.Cells.ToList()));
            return csv;
        }
    }
}
