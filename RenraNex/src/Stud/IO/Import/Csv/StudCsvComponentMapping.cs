/*
 * Holds zero-based column positions for one CSV layout. A null index means the column is absent,
 * which StudCsvComponent treats the same as a cell past the end of the row.
 */
namespace RenraNex.Stud.IO.Import.Csv;

public class StudCsvComponentMapping
{
    public int? NameIndex { get; set; }
    public int? LabelDirectionIndex { get; set; }
    public int? QuantityIndex { get; set; }
    public int? LengthIndex { get; set; }
    public int? SectionIndex { get; set; }
    public int? WidthIndex { get; set; }
    public int? HeightIndex { get; set; }
    public int? MaterialThicknessIndex { get; set; }
    public int? MaterialGradeIndex { get; set; }
    public (int? x1, int? y1) StartIndices { get; set; }
    public (int? x2, int? y2) EndIndices { get; set; }
    public int? OperationsStartIndex { get; set; }
}
