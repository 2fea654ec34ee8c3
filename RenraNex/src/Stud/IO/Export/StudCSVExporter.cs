using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.Comparers.Members;
using RenraNex.IO.Export;
using RenraNex.Machines;
using RenraNex.Members;

namespace RenraNex.Stud.IO.Export
{
    /// <summary>
    /// Base for the CSV formats. It counts identical members, then writes the subclass header
    /// followed by one component row per unique member.
    /// </summary>
    public abstract class StudCSVExporter : MemberExporter
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public LengthUnits ExportUnits { get; set; }

        /// <summary>
        ///     Setting this to true will reduce the number of members included in the export for casings or other fixtures.
        ///     The members will be combined with an amount being included in the output.
        /// </summary>
        public bool ConsolidateIdenticalMembers { get; set; }

        /// <summary>
        /// This only matters when ConsolidateIdenticalMembers is set, because it is passed to the
        /// fabrication comparer.
        /// </summary>
        public bool ConsiderAssemblyOrientation { get; set; } = true;


        override public IExportableData CreateExportData(IMachine machine, IEnumerable<Member> members, FabExportOptions options)
        {
            var uniqueMembers = GetUniqueMemberCounter(members);
            return GetCsv(uniqueMembers, options);
        }

        protected StudCSVExporter() {}

        /// <summary>
        /// Creates a dictionary where the key is the member and its value is the amount of identical members.
        /// </summary>
        private Dictionary<Member, int> GetUniqueMemberCounter(IEnumerable<Member> members)
        {
            // Without consolidation the default comparer is used, so each member gets its own row
            // with quantity 1 unless the same instance appears twice.
            var fabricationEqualityComparer = ConsolidateIdenticalMembers
                ? new MemberFabricationEqualityComparer(false)
                    { ConsiderAssemblyOrientation = ConsiderAssemblyOrientation }
                : EqualityComparer<Member>.Default;

            // The first member of each group stands for it, and its name and end points are
            // written for all the copies.
            return members.GroupBy(m => m, fabricationEqualityComparer).ToDictionary(g => g.Key, g => g.Count());
        }

        private CSV GetCsv(Dictionary<Member, int> uniqueMembers, FabExportOptions options)
        {
            var filePath = options.GetFilePath(uniqueMembers.Keys);

            var csv = new CSV {Name = filePath};
            var rows = new List<CSVRow>();
            rows.AddRange(GetHeader(uniqueMembers, options));
            // Dictionary enumeration sets the row order, which for these inserts follows the first
            // appearance in the input.
            rows.AddRange(uniqueMembers.Select(um => GetComponentLine(um.Key, um.Value, options)));
            csv.Rows = rows;
            return csv;
        }

        abstract protected List<CSVRow> GetHeader(Dictionary<Member, int> uniqueMembers, FabExportOptions options);
        abstract protected CSVRow GetComponentLine(Member member, int quantity, FabExportOptions options);
        

    }
}
