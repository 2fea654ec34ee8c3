/*
 * Writes the header and component rows for one stud CSV. The header has four rows: the length
 * unit, the machine's notch, lip-cut and swage widths, the project, and a single frame. Each
 * component row comes from StudCsvComponentLineBuilder, with cells in a fixed order.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.Machines;
using RenraNex.Operations;
using RenraNex.Operations.StudOperations;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Export;

[Serializable]
[JsonDerivedType(typeof(ArkitechExporter), typeDiscriminator: "RenraNex.Export.ArkitechExporter")]
public class ArkitechExporter : StudCSVExporter
{
    public ArkitechExporter()
    {
    }

    protected override List<CSVRow> GetHeader(string csvName, Dictionary<Members.Member, int> uniqueMembers)
    {
        List<CSVRow> header = [];

        string lengthUnit = ExportUnits switch
        {
            LengthUnits.Inch => "INCH",
            LengthUnits.Millimetre => "MILLIMETRE",
            _ => throw new ArgumentOutOfRangeException(nameof(ExportUnits)),
        };

        // The machine is taken from the first member's type alone. An empty dictionary or a
        // missing member type leaves it null and reaches the exception below.
        var machine = uniqueMembers.Keys.FirstOrDefault()?.MemberType?.Machine as StudMachine;
        if (machine == null)
        {
            throw new InvalidOperationException("Attempted to export studs to a machine that is not a StudMachine.");
        }

        var sf = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject!.LengthUnits, ExportUnits);
        // Each width is the Length of the first matching operation on the machine, converted to
        // ExportUnits and written with three decimals and a dot. With a factor of 1, 41.3 becomes
        // "41.300". If the machine lacks any of the three operation types, First throws.
        string webWidth = (machine.Operations.OfType<NotchPunch>().First().Length * sf).ToString("F3", CultureInfo.InvariantCulture);
        string lipWidth = (machine.Operations.OfType<LipCutPunch>().First().Length * sf).ToString("F3", CultureInfo.InvariantCulture);
        string swageWidth = (machine.Operations.OfType<SwageOperation>().First().Length * sf).ToString("F3", CultureInfo.InvariantCulture);

        header.Add(new CSVRow("UNIT", lengthUnit));
        header.Add(new CSVRow("DETAILS", "RENRANEX", "WEB_WIDTH", webWidth, "LIP_WIDTH", lipWidth, "SWAGE_WIDTH", swageWidth));
        header.Add(new CSVRow("PROJECT", csvName));
        // The frame set name and the frame id both reuse csvName, and the frame quantity is fixed
        // at 1.
        header.Add(new CSVRow("FRAMESET", csvName, "FRAME_ID", csvName, "FRAME_QTY", 1));

        return header;
    }

    protected override CSVRow GetComponentLine(Members.Member member, int quantity)
    {
        StudCsvComponentLineBuilder builder = new(member, ExportUnits);
        // The call order is the column layout: COMPONENT, name, profile with "(50)", SV, label
        // direction, quantity, length, four end-point values, width, then operation pairs.
        builder.AddData("COMPONENT");
        builder.AddName();
        builder.AddProfileName(50);
        builder.AddData("SV");
        builder.AddLabelDirection("LABEL_NRM", "LABEL_INV");
        builder.AddData(quantity.ToString());
        builder.AddLength();
        builder.AddEndPointData();
        builder.AddWidth();
        builder.AddOperationData();

        return builder.GetRow();
    }
}
