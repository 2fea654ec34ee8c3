/*
 * Pairs each member with an export file name and a quantity, held in two dictionaries that
 * AddMember and AddData update together.
 */
using STUDIO.Core.Density;
using STUDIO.Core.Geometry;
using RenraNex.Comparers.Members;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Export;

public class ExportFileData
{
    public Dictionary<Member, int> Quantities { get; private set; }
    public Dictionary<Member, string> ExportFiles { get; private set; }

    public ExportFileData()
    {
        // Both dictionaries key on MemberFabricationEqualityComparer(false). Members it treats as
        // equal share one entry, and a later AddMember or AddData overwrites the file and quantity
        // instead of summing them.
        Quantities = new Dictionary<Member, int>(new MemberFabricationEqualityComparer(false));
        ExportFiles = new Dictionary<Member, string>(new MemberFabricationEqualityComparer(false));
    }

    /// <summary>
    /// The given dictionaries are stored as they are, with whatever comparer they were built with.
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

    public void AddData(ExportFileData data)
    {
        foreach (var member in data.ExportFiles.Keys)
        {
            ExportFiles[member] = data.ExportFiles[member];
        }

        foreach (var member in data.Quantities.Keys)
        {
            Quantities[member] = data.Quantities[member];
        }
    }

    /// <summary>
    /// The list is built from the Quantities keys only, so a member that appears only in
    /// ExportFiles is not returned.
    /// </summary>
    public List<Member> GetMembers()
    {
        var keys = Quantities.Keys;
        var members = new List<Member>(keys.Count);
        members.AddRange(keys);

        return members;
    }
}
