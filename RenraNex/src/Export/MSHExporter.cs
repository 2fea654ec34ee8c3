/*
 * Writes stud CSVs whose header is one DETAILS row and whose component rows carry the member type
 * name and a STUD tag.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.Machines;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Export;
/// <summary>
/// Exports stud component CSV files using the MSH format.
/// </summary>
[Serializable]
[JsonDerivedType(typeof(MSHExporter), typeDiscriminator: "RenraNex.Export.MSHExporter")]
public class MSHExporter : StudCSVExporter
{
    public MSHExporter() 
    {
    }

    protected override List<CSVRow> GetHeader(string csvName, Dictionary<Member, int> uniqueMembers)
    {
        List<CSVRow> header = new(1);

        header.Add(new CSVRow("DETAILS", "", "USA"));

        return header;
    }

    /// <summary>
    /// The default quantity of 1 applies only when called through an MSHExporter reference. Cells:
    /// COMPONENT, name, type name, STUD, NORMAL or INVERTED, quantity, length, four end-point
    /// values, height, then operation pairs.
    /// </summary>
    protected override CSVRow GetComponentLine(Member member, int quantity = 1)
    {
        StudCsvComponentLineBuilder builder = new(member, ExportUnits);
        builder.AddData("COMPONENT");
        builder.AddName();
        builder.AddMemberTypeName();
        builder.AddData("STUD");
        builder.AddLabelDirection("NORMAL", "INVERTED");
        builder.AddData(quantity.ToString());
        builder.AddLength();
        builder.AddEndPointData();
        builder.AddHeight();
        builder.AddOperationData();

        return builder.GetRow();
    }
}
