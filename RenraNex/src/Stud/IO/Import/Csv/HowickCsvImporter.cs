/*
 * Imports Howick-style CSV by reading key,value header lines and choosing a column layout by
 * version. The version found in the header selects one of two StudCsvComponentMapping layouts,
 * which StudCsvComponent then uses to read the component rows. The base importer calls GetHeader
 * and GetComponents on the same lines, so the header is parsed twice.
 */
using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.IO.Import.Csv;

public class HowickCsvImporter : StudCsvImporter
{
    private class HowickCsvHeader : IStudCsvHeader
    {
        internal int HowickCsvVersion { get; } = 1;
        internal string Profile { get; } = "DEFAULT_PROFILE";
        public string Name { get; } = "Frame";
        public LengthUnits CsvUnits { get; }

        internal HowickCsvHeader(IEnumerable<string> csv)
        {
            foreach (var line in csv)
            {
                // Component rows are read elsewhere; every other line is treated as a possible
                // key,value pair, and unknown keys are ignored.
                if (line.StartsWith("component", StringComparison.InvariantCultureIgnoreCase)) continue;

                var values = line.Split(',');
                try
                {
                    switch (values[0].ToLowerInvariant())
                    {
                        case "unit":
                            // Any unit value starting with i, such as "Inch", gives inches;
                            // anything else, even an empty cell, gives millimeters. With no unit
                            // line at all, CsvUnits keeps the enum's default value.
                            CsvUnits = values[1].ToLowerInvariant().StartsWith("i") ? LengthUnits.Inches : LengthUnits.Millimeters;
                            break;
                        case "version":
                            // The value is parsed as a double and truncated, so "2.0" gives 2 and
                            // "1.9" gives 1.
                            HowickCsvVersion = (int)double.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case "frameset":
                            Name = values[1];
                            break;
                        case "profile":
                            Profile = values[1];
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A key line with no second cell, or a version that cannot be parsed, surfaces
                    // here as an ArgumentException that names the line.
                    throw new ArgumentException($"Cannot parse csv header line: {line}. {ex}");
                }
            }
        }
    }

    #region Mapping helper methods

    /// <summary>
    /// The dictionary is built anew on each access. Version 1 maps no section, size or coordinate
    /// columns, so those fields stay at their defaults and the base importer lays out the axes;
    /// version 2 starts operations at column 14.
    /// </summary>
    private static Dictionary<int, StudCsvComponentMapping> VersionComponentMappings
    {
        get
        {
            return new Dictionary<int, StudCsvComponentMapping>()
            {
                {
                    1, new StudCsvComponentMapping
                    {
                        NameIndex = 1,
                        LabelDirectionIndex = 2,
                        QuantityIndex = 3,
                        LengthIndex = 4,
                        OperationsStartIndex = 5
                    }
                },
                {
                    2,
                    new StudCsvComponentMapping
                    {
                        NameIndex = 1,
                        LabelDirectionIndex = 2,
                        QuantityIndex = 3,
                        LengthIndex = 4,
                        SectionIndex = 5,
                        WidthIndex = 6,
                        HeightIndex = 7,
                        MaterialThicknessIndex = 8,
                        MaterialGradeIndex = 9,
                        StartIndices = (10, 11),
                        EndIndices = (12, 13),
                        OperationsStartIndex = 14
                    }
                }
            };
        }
    }

    #endregion

    public HowickCsvImporter(
        Plane frameLocation,
        IEnumerable<IMemberType> memberTypes,
        LengthUnits contextUnits) : base(frameLocation, memberTypes, contextUnits)
    {

    }

    protected override List<StudCsvComponent> GetComponents(IEnumerable<string> csvLines)
    {
        var header = new HowickCsvHeader(csvLines);
        // A version other than 1 or 2 has no entry here, so the indexer throws
        // KeyNotFoundException.
        var mapping = VersionComponentMappings[header.HowickCsvVersion];
        return StudCsvComponent.CreateFromCsvLines(csvLines, mapping);
    }

    protected override IStudCsvHeader GetHeader(IEnumerable<string> csvLines)
    {
        return new HowickCsvHeader(csvLines);
    }
}
