/*
 * Writes stud members as a CSV file with a fixed single-row header and one component row per
 * unique member. The base StudCSVExporter supplies the grouped members and their counts. Each row
 * is built through StudCsvComponentLineBuilder, which scales lengths to ExportUnits. Unlike the
 * other CSV formats, no unit row is written, and any ExportUnits value is accepted.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.IO.Export;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export
{
    [Serializable]
    [JsonDerivedType(typeof(MSHExporter), "RenraNex.Stud.IO.Export.MSHExporter")]
    public class MSHExporter : StudCSVExporter
    {
        public MSHExporter()
        { }

        override protected List<CSVRow> GetHeader(Dictionary<Member, int> uniqueMembers, FabExportOptions options)
        {
            // The header is one fixed DETAILS row with an empty second field, whatever the members
            // or options are.
            return new List<CSVRow>(1)
                             {new CSVRow("DETAILS", "", "USA")};
        }

        override protected CSVRow GetComponentLine(Member member, int quantity, FabExportOptions options)
        {
            var builder = new StudCsvComponentLineBuilder(member, ExportUnits, options);
            // Fields in order: COMPONENT, item name, member type name, STUD, NORMAL or INVERTED,
            // quantity, length, four end-point coordinates, height, and then the punch pairs.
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
}
