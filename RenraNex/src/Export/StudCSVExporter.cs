/*
 * Turns a set of members into one CSV. Members are counted into a dictionary, optionally merging
 * those with identical fabrication. A subclass header is followed by one subclass-built component
 * row per dictionary entry.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Comparers.Members;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Export;

[Serializable]
public abstract class StudCSVExporter : MemberExporter
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    public LengthUnits ExportUnits { get; set; }
    public bool ConsolidateIdenticalMembers { get; set; }

    public override IExportableData CreateExportData(
        IMachine machine,
        IEnumerable<Member> item,
        string directoryPath,
        string? fileName = null)
    {
        var uniqueMembers = GetUniqueMemberCounter(item);

        return GetCsv(fileName!, uniqueMembers);
    }

    private Dictionary<Member, int> GetUniqueMemberCounter(IEnumerable<Member> members)
    {
        // With consolidation, members equal under the fabrication comparer, with assembly
        // orientation included, share a key; otherwise Member's default equality applies. Three
        // matching studs give one entry counted 3, keyed by the first stud seen.
        var comparer = ConsolidateIdenticalMembers ? new MemberFabricationEqualityComparer(false) { ConsiderAssemblyOrientation = true } : EqualityComparer<Member>.Default;
        var memberQuatities = new Dictionary<Member, int>(comparer);

        foreach (var member in members)
        {
            if (memberQuatities.TryGetValue(member, out var quantity))
            {
                memberQuatities[member] = ++quantity;
                continue;
            }

            memberQuatities[member] = 1;
        }

        return memberQuatities;
    }

    private CSV GetCsv(string csvName, Dictionary<Member, int> uniqueMembers)
    {
        CSV csv = new();
        // Appends the first member's type name, so "W3" with type "S90" gives "W3_S90". An empty
        // dictionary makes First throw.
        csv.Name = csvName + "_" + uniqueMembers.Keys.First().MemberType.Name;

        var header = GetHeader(csvName, uniqueMembers);
        csv.AddRows(header);

        foreach (var member in uniqueMembers)
        {
            var row = GetComponentLine(member.Key, member.Value);
            csv.AddRow(row);
        }

        return csv;
    }

    protected abstract List<CSVRow> GetHeader(string csvName, Dictionary<Member, int> uniqueMembers);
    protected abstract CSVRow GetComponentLine(Member member, int quantity);
}
