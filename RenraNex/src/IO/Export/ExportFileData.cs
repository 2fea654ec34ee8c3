/*
 * Tracks, for each member, an export file string and an integer quantity. Both maps use a
 * fabrication equality comparer, so members that compare equal under it share one entry. AddMember
 * and AddData overwrite existing entries, so the last write wins. GetMembers reads only the
 * Quantities keys.
 */
using RenraNex.Comparers.Members;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.IO.Export;

public class ExportFileData
{
    public Dictionary<Member, int> Quantities { get; private set; }

    public Dictionary<Member, string> ExportFiles { get; private set; }

    public ExportFileData()
    {
        Quantities = new Dictionary<Member, int>(new MemberFabricationEqualityComparer(false));
        ExportFiles = new Dictionary<Member, string>(new MemberFabricationEqualityComparer(false));
    }

    /// <summary>
    /// These dictionaries are stored as given, so they keep whatever comparer they were built with
    /// rather than the fabrication comparer.
    /// </summary>
    public ExportFileData(Dictionary<Member, string> exportFiles, Dictionary<Member, int> quantites)
    {
        Quantities = quantites;
        ExportFiles = exportFiles;
    }

    public void AddMember(Member member, string exportFile, int quantity)
    {
        ExportFiles[member] = exportFile;
        Quantities[member] = quantity;
    }

    /// <summary>
    /// Copies every entry from the other data. Entries for members already present are replaced,
    /// not summed.
    /// </summary>
    public void AddData(ExportFileData data)
    {
        foreach (var member in data.ExportFiles.Keys)
            ExportFiles[member] = data.ExportFiles[member];

        foreach (var member in data.Quantities.Keys)
            Quantities[member] = data.Quantities[member];
    }

    public List<Member> GetMembers() => Quantities.Keys.ToList();
}
