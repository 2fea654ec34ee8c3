/*
 * Writes stud members as a CSV file for one machine format. The base StudCSVExporter groups the
 * members, then asks this class for the header rows, followed by one component row for each unique
 * member with its count. The header sets the unit and reads the punch widths from the first
 * member's StudMachine. It then names the project, frameset and frame from the group name. Each
 * component row is built field by field through StudCsvComponentLineBuilder. ExportUnits must be
 * Inches or Millimetres.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.Assemblies;
using RenraNex.IO.Export;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using RenraNex.Stud.Machines;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;

namespace RenraNex.Stud.IO.Export
{
    [Serializable]
    [JsonDerivedType(typeof(ArkitechExporter), "RenraNex.Stud.IO.Export.ArkitechExporter")]
    public class ArkitechExporter : StudCSVExporter
    {
        public ArkitechExporter()
        {
        }
        override protected List<CSVRow> GetHeader(Dictionary<Member, int> uniqueMembers, FabExportOptions options)
        {
            var header = new List<CSVRow>();

            string unit;
            // Only inches and millimetres have a unit keyword, so any other ExportUnits value
            // stops the export with ArgumentOutOfRangeException before any row is built.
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

            // The machine comes from the first dictionary key only, and the other members'
            // machines are not checked. An empty member set, or a member with no type or machine,
            // or a machine that is not a StudMachine, gives null and leads to the exception below.
            var machine = uniqueMembers.Keys.FirstOrDefault()?.MemberType?.Machine as StudMachine;
            if (machine == null)
            {
                throw new InvalidOperationException("Attempted to export studs to a machine that is not a StudMachine.");
            }

            // This factor converts the project's length units to ExportUnits. For example, with a
            // factor of 1/25.4, a length of 12.7 becomes 0.5 and is written as 0.500.
            var conversionFactor = LengthUnitHelpers.GetConversionFactor(
                RenraNexProject.ActiveProject.LengthUnits, ExportUnits);
            // Each width is the Length of the first machine operation of that kind, scaled and
            // then formatted to three decimals in the invariant culture. First throws if the
            // machine has no operation of that kind.
            var webWidth = (machine.Operations.OfType<NotchPunch>().First().Length * conversionFactor).ToString("F3", CultureInfo.InvariantCulture);
            var lipWidth = (machine.Operations.OfType<LipCutPunch>().First().Length * conversionFactor).ToString("F3", CultureInfo.InvariantCulture);
            var swageWidth = (machine.Operations.OfType<SwageOperation>().First().Length * conversionFactor).ToString("F3", CultureInfo.InvariantCulture);

            var name = options.GetGroupName(uniqueMembers.Keys);


            header.Add(new CSVRow("UNIT", unit));
            header.Add(new CSVRow("DETAILS", "RENRANEX", "WEB_WIDTH", webWidth, "LIP_WIDTH", lipWidth, "SWAGE_WIDTH", swageWidth));
            header.Add(new CSVRow("PROJECT", name));
            // One group name fills the project, frameset and frame id fields, and the frame
            // quantity is fixed at 1.
            header.Add(new CSVRow("FRAMESET", name, "FRAME_ID", name, "FRAME_QTY", 1));
            return header;
        }

        override protected CSVRow GetComponentLine(RenraNex.Members.Member member, int quantity, FabExportOptions options)
        {
            // Fields are appended in call order: COMPONENT, item name, profile name with a (50)
            // suffix, SV, label direction, quantity, length, four end-point coordinates, width,
            // and then a name/location pair for each punch.
            var builder = new StudCsvComponentLineBuilder(member, ExportUnits, options);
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
}
