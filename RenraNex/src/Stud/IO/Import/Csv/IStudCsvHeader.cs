/*
 * Describes a CSV header with a name and the length units of the CSV.
 */
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.IO.Import.Csv
{
    public interface IStudCsvHeader
    {
        LengthUnits CsvUnits { get; }
        string Name { get; }
    }
}
