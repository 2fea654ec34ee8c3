/*
 * Builds a schedule over groups of members. Each column is a function that maps a group to one
 * string, added as the five defaults or by the name of a private method below. Most columns read
 * the group's first member, while Quantity and TotalLength use the whole group.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry.Units;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace RenraNex.Export;

public class MemberSchedule : Schedule<Member>
{
    public LengthUnits LengthUnits { get; set; }

    public MemberSchedule(string name, LengthUnits lengthUnits) : base(name)
    {
        LengthUnits = lengthUnits;
    }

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
        // The lookup matches the exact method name, case-sensitively, among non-public instance
        // methods. This is the only way to add Quantity or TotalLength; a match with a different
        // signature makes CreateDelegate throw.
        var methodInfo = GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
        if (methodInfo != null)
        {
            Fields.Add((Func<IEnumerable<Member>, string>)Delegate.CreateDelegate(typeof(Func<IEnumerable<Member>, string>), this, methodInfo));
        }
        else
        {
            throw new ArgumentException("No field found with the name " + name);
        }
    }

    private string Structure(IEnumerable<Member> members)
    {
        // An empty group makes First throw, and so does a member whose Context is not a Structure,
        // through the cast.
        return ((Structure)members.First().Context!).Name;
    }

    private string MemberType(IEnumerable<Member> members)
    {
        return members.First().MemberType.Name;
    }

    private string Assembly(IEnumerable<Member> members)
    {
        // A member without an assembly reports its structure's name instead.
        return members.First().Assembly != null ? members.First().Assembly!.Name : ((Structure)members.First().Context!).Name;
    }

    private string Part(IEnumerable<Member> members)
    {
        return members.First().Name;
    }

    private string Length(IEnumerable<Member> members)
    {
        var conversion = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject!.LengthUnits, LengthUnits);
        // Converts from the active project's units to LengthUnits. "0.##" keeps at most two
        // decimals in the current culture, so 2400.456 gives "2400.46" and 2400 gives "2400".
        return (members.First().Length * conversion).ToString("0.##");
    }

    private string Quantity(IEnumerable<Member> members)
    {
        return members.Count().ToString();
    }

    private string TotalLength(IEnumerable<Member> members)
    {
        var conversion = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject!.LengthUnits, LengthUnits);
        return (members.Select(m => m.Length).Sum() * conversion).ToString("0.##");
    }
}
