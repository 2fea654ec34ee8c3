/*
 * Parses one CSV component row into typed values, using a StudCsvComponentMapping of column
 * indices. Missing or unparsable cells fall back to defaults rather than failing. An axis is set
 * only when all four coordinates parse and describe a line that is not a single point.
 * CreateFromCsvLines picks the component rows from the whole file and drops those that have
 * neither an axis nor a positive length.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using STUDIO.Core.Geometry;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Stud.IO.Import.Csv;

public class StudCsvComponent
{
    /// <summary>
    /// The importer deconstructs each pair into a name and a location.
    /// </summary>
    public record OperationData(string Name, double Location)
    {
        internal string Name = Name;
        internal double Location = Location;
    }

    #region Public methods    
    public string Name { get; set; }
    public string LabelDirection { get; set; }
    public int Quantity { get; set; }
    public double Length { get; set; }

    public StudSection? Section { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double MaterialThickness { get; set; }
    public double MaterialGrade { get; set; }
    public Line2d Axis { get; set; }
    public List<OperationData> Operations { get; set; }
    #endregion

    #region Internal methods
    internal StudCsvComponent(string csvLine, StudCsvComponentMapping mapping)
    {
        var values = csvLine.Split(',');
        // pm returns null only for an unmapped or out-of-range column, so an empty cell gives an
        // empty name rather than DefaultName.
        Name = pm(mapping.NameIndex)    ?? "DefaultName";
        LabelDirection = pm(mapping.LabelDirectionIndex) ?? "NRM";
        // A quantity that cannot be parsed becomes 1, so such a row still produces one member.
        Quantity = int.TryParse(pm(mapping.QuantityIndex), out int quantity) ? quantity : 1;
        Length = double.TryParse(pm(mapping.LengthIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double length) ? length : 0d;
        // A numeric cell is cast straight to StudSection; otherwise the cell is matched by enum
        // name, case-sensitively. If both fail, or the column is unmapped, Section stays null.
        if (int.TryParse(pm(mapping.SectionIndex), out int intParsedSection))
        {
            Section = (StudSection)intParsedSection;
        }
        else if (Enum.TryParse<StudSection>(pm(mapping.SectionIndex), out StudSection parsedEnum))
        {
            Section = parsedEnum;
        }
        Width = double.TryParse(pm(mapping.WidthIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double width) ? width : 0d;
        Height = double.TryParse(pm(mapping.HeightIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double height) ? height : 0d;
        MaterialThickness = double.TryParse(pm(mapping.MaterialThicknessIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double materialThickness) ? materialThickness : 0d;
        MaterialGrade = double.TryParse(pm(mapping.MaterialGradeIndex), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double materialGrade) ? materialGrade : 0d;
        
        double? x1 = double.TryParse(pm(mapping.StartIndices.Item1), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _x1) ? _x1 : null;
        double? y1 = double.TryParse(pm(mapping.StartIndices.Item2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _y1) ? _y1 : null;
        double? x2 = double.TryParse(pm(mapping.EndIndices.Item1), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _x2) ? _x2 : null;
        double? y2 = double.TryParse(pm(mapping.EndIndices.Item2), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double _y2) ? _y2 : null;
        // An axis needs all four coordinates; a partial set leaves Axis null, the same as no
        // coordinates at all.
        if (x1.HasValue && y1.HasValue && x2.HasValue && y2.HasValue)
        {
            var start = new Point2d(x1.Value, y1.Value);
            var end = new Point2d(x2.Value, y2.Value);
            // Endpoints 0.001 apart or closer count as one point, so (0,0) to (0,0.0005) gives no
            // axis.
            if (start.DistanceTo(end) > 0.001)
            {
                Axis = new Line2d(start, end);
            }
        }

        Operations = new List<OperationData>();
        if (mapping.OperationsStartIndex != null)
        {
            // Cells from the start index are read as name,location pairs: "OpA,12.5,OpB,30" gives
            // (OpA,12.5) and (OpB,30). A trailing name with no value, or a value that cannot be
            // parsed, gets location 0.
            for (int i = mapping.OperationsStartIndex.Value; i < values.Length; i += 2)
            {
                String operationName = values[i];
                double value = 0d;
                if (i + 1 < values.Length)
                {
                    if (double.TryParse(values[i + 1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double parsed)) value = parsed;
                }
                Operations.Add(new OperationData(operationName, value));
            }
        }

        // Helper to get the value at a mapped index, or null if it is not mapped or out of range
        string pm(int? index)
        {
            if (index == null || index.Value >= values.Length) return null;
            return values[index.Value];
        }
    }

    internal static List<StudCsvComponent> CreateFromCsvLines(
        IEnumerable<string> csvLines,
        StudCsvComponentMapping mapping)
    {
        // Only lines starting with "component", in any case, are parsed. The last filter keeps
        // only rows the importer can place, since a missing axis is later built from Length.
        return csvLines
            .Where(line => line.StartsWith("component", StringComparison.InvariantCultureIgnoreCase))
            .Select(line => new StudCsvComponent(line, mapping))
            .Where(component => component.Axis != null || component.Length > 0)
            .ToList();
    }

    #endregion
}
