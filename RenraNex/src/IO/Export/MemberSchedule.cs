/*
 * A schedule of members in which each field maps a group of members to one text cell.
 * AddDefaultFields adds structure, type, assembly, part and length, in that order. AddFieldByName
 * can bind any private instance method with a matching signature, which also reaches Quantity and
 * TotalLength. Most fields read only the first member of a group.
 */
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenraNex.IO.Export;

public class MemberSchedule(string name, LengthUnits lengthUnits) : Schedule<Member>(name)
{
    public LengthUnits LengthUnits { get; set; } = lengthUnits;

    public void AddDefaultFields()
    {
        Fields.Add(Structure);
        Fields.Add(MemberType);
        Fields.Add(Assembly);
        Fields.Add(Part);
        Fields.Add(Length);
    }

    public void AddFieldByName(string name)
    {
        // The name must match a private instance method exactly. A method with another signature
        // makes CreateDelegate throw.
        var method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);

        if (method != null)
            Fields.Add((Func<IEnumerable<Member>, string>)Delegate.CreateDelegate(typeof(Func<IEnumerable<Member>, string>), this, method));
        else
            throw new ArgumentException("No field found with the name " + name);
    }
    
    /// <summary>
    /// Requires a non-empty group whose first member's Context is a Structure. Otherwise First or
    /// the cast throws.
    /// </summary>
    private string Structure(IEnumerable<Member> members) => ((Structures.Structure)members.First().Context).Name;
    
    private string MemberType(IEnumerable<Member> members) => members.First().MemberType!.Name;
    
    /// <summary>
    /// Falls back to the structure name when the first member has no assembly.
    /// </summary>
    private string Assembly(IEnumerable<Member> members) => 
        members.First().Assembly != null
            ? members.First().Assembly!.Name
            : ((Structures.Structure)members.First().Context).Name;
    
    private string Part(IEnumerable<Member> members) => members.First().Name;
    
    private string Length(IEnumerable<Member> members)
    {
        var conversionFactor = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject.LengthUnits, LengthUnits);
        // Converts from the active project's units to this schedule's units. "0.##" keeps at most
        // two decimals, so 120.456 becomes "120.46" and 12 becomes "12".
        return (members.First().Length * conversionFactor).ToString("0.##");
    }

    private string Quantity(IEnumerable<Member> members) => members.Count().ToString();

    private string TotalLength(IEnumerable<Member> members)
    {
        var conversionFactor = LengthUnitHelpers.GetConversionFactor( RenraNexProject.ActiveProject.LengthUnits, LengthUnits);
        // Sums the raw lengths first, then converts once. Lengths 10 and 2.5 with a factor of 1
        // give "12.5".
        return (members.Select(m => m.Length).Sum() * conversionFactor).ToString("0.##");
    }
}
