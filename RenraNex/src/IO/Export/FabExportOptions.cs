/*
 * Builds item names, group names and file paths from patterns. The placeholders {Member},
 * {Assembly}, {Structure}, {MemberType} and {Machine} are replaced by the member's related names.
 * Group names and file paths are produced by formatting every member in the group.
 */
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.IO.Export;

public class FabExportOptions
{
    public string ExportPathRoot { get; }
    
    public string ItemPattern { get; set; } = "{Member}";
    
    public string GroupPattern { get; set; } = "{Structure}";
    
    public string FilePathPattern { get; set; } = "{Structure}";

    public FabExportOptions(string exportPathRoot)
    {
        ExportPathRoot = exportPathRoot;
    }

    public string GetItemName(Member member)
    {
        return Format(ItemPattern, member);
    }
    
    public string GetGroupName(IEnumerable<Member> members)
    {
        return FormatGroup(GroupPattern, members);
    }
    
    public string GetFilePath(IEnumerable<Member> members)
    {
        return FormatGroup(FilePathPattern, members);
    }
    
    /// <summary>
    /// The group must format to exactly one distinct string. Members from structures A, A give one
    /// result, "A". Members from A and B give two results and throw. An empty group gives none and
    /// also throws.
    /// </summary>
    private string FormatGroup(string pattern, IEnumerable<Member> members)
    {
        var formatted = members.Select(m => Format(pattern, m)).Distinct().ToList();
        if (formatted.Count != 1)
            throw new InvalidOperationException($"Members in group do not conform to pattern \"{pattern}\"");
        else
            return formatted.First();
    }

    /// <summary>
    /// A missing assembly, structure, type or machine becomes an empty string. Replace is ordinal,
    /// so the tokens must match case exactly.
    /// </summary>
    private string Format(string pattern, Member member) =>
        pattern.Replace("{Member}", member.Name)
            .Replace("{Assembly}", member.Assembly?.Name ?? "")
            .Replace("{Structure}", member.Structure?.Name ?? "")
            .Replace("{MemberType}", member.MemberType?.Name ?? "")
            .Replace("{Machine}", member.MemberType?.Machine?.Name ?? "");
}
