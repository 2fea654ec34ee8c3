using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Machines;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Export;

// HowickCsv - The original CSV format only allowed for a single profile to be specified for all the studs.

// HowickCsv2 - This format allows for the profile of each stud to be specified in the CSV file and also allows for the specification of the start and end points.

[Serializable]
[JsonDerivedType(typeof(HowickExporter), typeDiscriminator: "RenraNex.Export.HowickExporter")]
public class HowickExporter : StudCSVExporter
{
    public bool UseCsvVersion2 { get; set; }

    public HowickExporter()
    {
    }

    /// <summary>
    /// Version 1 declares one default profile for all studs; version 2 adds a version row and
    /// carries the profile per component.
    /// </summary>
    protected override List<CSVRow> GetHeader(string csvName, Dictionary<Members.Member, int> uniqueMembers)
    {
        List<CSVRow> header = [];

        string lengthUnit = ExportUnits switch
        {
            LengthUnits.Inch => "INCH",
            LengthUnits.Millimetre => "MILLIMETRE",
            _ => throw new ArgumentOutOfRangeException(nameof(ExportUnits)),
        };

        header.Add(new CSVRow("UNIT", lengthUnit));
        if (UseCsvVersion2)
        {
            header.Add(new CSVRow("VERSION", "2.0"));
        }
        header.Add(new CSVRow("PROFILE", "DEFAULT_PROFILE", "Standard Profile"));
        header.Add(new CSVRow("FRAMESET", csvName));

        return header;
    }
    protected override CSVRow GetComponentLine(Members.Member member, int quantity)
    {
        StudCsvComponentLineBuilder builder = new(member, ExportUnits);
        builder.AddData("COMPONENT");
        builder.AddName();
        builder.AddLabelDirection("LABEL_NRM", "LABEL_INV");
        builder.AddData(quantity.ToString());
        builder.AddLength();
        // Version 2 inserts section, width, height, thickness, a fixed "0" and end points ahead of
        // the operations, which matches the columns that format expects.
        if (UseCsvVersion2)
        {
            builder.AddSection();
            builder.AddWidth();
            builder.AddHeight();
            builder.AddMaterialThickness();
            builder.AddData("0");
            builder.AddEndPointData();
        }
        builder.AddOperationData();

        return builder.GetRow();
    }
}
