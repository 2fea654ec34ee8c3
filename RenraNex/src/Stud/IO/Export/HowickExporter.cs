/*
 * Writes stud members as a CSV file in one of two layouts, chosen by UseCsvVersion2. The base
 * StudCSVExporter supplies the grouped members and their counts, and it calls GetHeader once and
 * then GetComponentLine for each unique member. The header declares the unit, an optional version
 * row, a fixed profile row and the frameset name. Component rows always contain the name, label
 * direction, quantity, length and punch data. Version 2 also inserts geometry columns before the
 * punch data. ExportUnits must be Inches or Millimetres.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.IO.Export;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export
{
    [Serializable]
    [JsonDerivedType(typeof(HowickExporter), "RenraNex.Stud.IO.Export.HowickExporter")]
    public class HowickExporter : StudCSVExporter
    {

        /// <summary>
        /// The header and the component rows both read this one flag, so the VERSION 2.0 row and
        /// the extra row columns always appear together.
        /// </summary>
        public bool UseCsvVersion2 { get; set; }

        public HowickExporter()
        {
            
        }

        override protected List<CSVRow> GetHeader(Dictionary<Member, int> uniqueMembers, FabExportOptions options)
        {
            var header = new List<CSVRow>();

            string unit;
            // Any unit other than inches or millimetres stops the export with
            // ArgumentOutOfRangeException.
            switch (ExportUnits)
            {
                case LengthUnits.Inches:
                    unit = "INCH";
                    break;
                case LengthUnits.Millimetres:
                    unit = "MILLIMETRE";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ExportUnits));
            }

            header.Add(new CSVRow("UNIT", unit));

            if (UseCsvVersion2)
                header.Add(new CSVRow("VERSION", "2.0"));

            // The profile row is constant and does not depend on the members.
            header.Add(new CSVRow("PROFILE", "DEFAULT_PROFILE", "Standard Profile"));
            header.Add(new CSVRow("FRAMESET", options.GetGroupName(uniqueMembers.Keys)));

            return header;
        }

        override protected CSVRow GetComponentLine(RenraNex.Members.Member member, int quantity, FabExportOptions options)
        {
            // In the version 1 layout, the row is COMPONENT, name, LABEL_NRM or LABEL_INV,
            // quantity, length, and then the punch pairs.
            var builder = new StudCsvComponentLineBuilder(member, ExportUnits, options);
            builder.AddData("COMPONENT");
            builder.AddName();
            builder.AddLabelDirection("LABEL_NRM", "LABEL_INV");
            builder.AddData(quantity.ToString());
            builder.AddLength();

            if (UseCsvVersion2)
            {
                // In version 2, section, width, height, material thickness, a literal 0 and four
                // end-point coordinates are placed between the length and the punch pairs.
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
}
