/*
 * Builds one CSV row for a stud member, appending cells in the order its Add methods are called,
 * so each exporter sets its layout by call sequence. The constructor fixes the member, its
 * StudMemberType, its StudMachine and the factor from project units to export units. End points
 * are placed in the assembly plane, measured from the frame's lowest corner.
 */
using STUDIO.Core.Export;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Units;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Projects;
using System;
using System.Globalization;
using System.Linq;

namespace RenraNex.Export;

public class StudCsvComponentLineBuilder
{
    protected readonly Member Member;
    protected readonly StudMemberType MemberType;
    protected readonly StudMachine Machine;
    protected readonly double ScaleFactor;

    protected CSVRow CsvRow;

    public StudCsvComponentLineBuilder(Member member, LengthUnits exportUnits)
    {
        Member = member;
        ScaleFactor = LengthUnitHelpers.GetConversionFactor(RenraNexProject.ActiveProject!.LengthUnits, exportUnits);
        // A non-stud member type, or a type without a StudMachine, fails here before any row
        // exists.
        MemberType = member.MemberType as StudMemberType ?? throw new ArgumentException("StudCsvComponentLineBuilder is only valid for stud member types.");
        Machine = MemberType.Machine as StudMachine ?? throw new ArgumentException("StudCsvComponentLineBuilder is only valid for stud member types with an associated machine.");
        CsvRow = new CSVRow();
    }

    /// <summary>
    /// Starts a new empty row, keeping the same member and scale factor.
    /// </summary>
    public void Reset()
    {
        CsvRow = new CSVRow();
    }

    public CSVRow GetRow()
    {
        return CsvRow;
    }

    public void AddData(params string[] data)
    {
        foreach (var d in data)
        {
            CsvRow.Add(d);
        }
    }

    public virtual void AddLabelDirection(string normalLabel, string inverseLabel)
    {
        bool labelingTowardsEndSide = LabelIsNormal(Member);
        var label = labelingTowardsEndSide ? normalLabel : inverseLabel;

        CsvRow.Add(label);
    }

    public virtual void AddName()
    {
        CsvRow.Add(Member.Name);
    }

    public virtual void AddMemberTypeName()
    {
        CsvRow.Add(MemberType.Name);
    }

    /// <summary>
    /// The ksi value is appended in parentheses after the generated stud name, so 50 adds "(50)".
    /// </summary>
    public virtual void AddProfileName(int ksi)
    {
        var componentName = StudMemberType.CreateStudName(
            MemberType.Width,
            MemberType.Height,
            MemberType.MaterialThickness,
            MemberType.Section) + string.Format("({0})", ksi);

        CsvRow.Add(componentName);
    }

    public virtual void AddWidth()
    {
        CsvRow.Add(ScaleAndFormatNumber(MemberType.Width));
    }

    public virtual void AddHeight()
    {
        CsvRow.Add(ScaleAndFormatNumber(MemberType.Height));
    }

    public virtual void AddMaterialThickness()
    {
        CsvRow.Add(ScaleAndFormatNumber(MemberType.MaterialThickness));
    }

    public virtual void AddLength()
    {
        CsvRow.Add(ScaleAndFormatNumber(Member.Length));
    }

    public virtual void AddSection()
    {
        CsvRow.Add(MemberType.Section.ToString());
    }

    public virtual void AddOperationData()
    {
        // Location is multiplied by the member length, so it is a fraction: 0.25 on a 2400 member
        // at scale 1 gives "600.000". Operations are sorted by location; Distinct then drops
        // repeats with equal name and formatted location, keeping the first.
        var data = Member.Operations
            .OfType<StudOperation>()
            .OrderBy(op => op.Location)
            .Select(op =>
                new OperationData(
                    op.Type?.FabricationName ?? op.Name,
                    ScaleAndFormatNumber(op.Location * Member.Length)))
            .Distinct()
            .ToArray();

        // Each operation adds two cells, name then location, so the row length grows with the
        // operation count.
        foreach (var operation in data)
        {
            CsvRow.Add(operation.Name);
            CsvRow.Add(operation.LocationAlongMember);
        }
    }

    public virtual void AddEndPointData()
    {
        var axisLocations = GetAxisLocations(Member);

        CsvRow.Add(ScaleAndFormatNumber(axisLocations[0])); // END_POINT_0_Y
        CsvRow.Add(ScaleAndFormatNumber(axisLocations[1])); // END_POINT_0_Z
        CsvRow.Add(ScaleAndFormatNumber(axisLocations[2])); // END_POINT_L_Y
        CsvRow.Add(ScaleAndFormatNumber(axisLocations[3])); // END_POINT_L_Z
    }

    protected string ScaleAndFormatNumber(double number)
    {
        // Scaling comes before rounding. At a factor of 1, 2400 becomes "2400.000" with a dot
        // separator in any locale.
        return FormatNumber(number * ScaleFactor);
    }

    protected virtual string FormatNumber(double number)
    {
        return number.ToString("F3", CultureInfo.InvariantCulture);
    }

    protected virtual double[] GetAxisLocations(Member member)
    {
        var assembly = member.Assembly as Frame;
        if (assembly != null)
        {
            // Get the axis locations of the member
            var start = GetStartLocation(member);
            var end = GetEndLocation(member);

            // Calculate the relative offset from the lowest point of the assembly
            var membersAxisLocations = assembly.GetMembers()
                .SelectMany(m => new Point2d[] { GetStartLocation(m), GetEndLocation(m) });
            var minX = membersAxisLocations.Select(p => p.X).Min();
            var minY = membersAxisLocations.Select(p => p.Y).Min();
            // Shifting by the negative minima moves the frame's lowest X and Y to zero. With
            // minima (-100, 50), a start of (0, 300) becomes (100, 250).
            var offset = new Vector2d(-minX, -minY);

            // Offset all values by lowest point of the assembly
            start += offset;
            end += offset;

            return [start.X, start.Y, end.X, end.Y];
        }
        // A member outside a Frame gets four zeros.
        return new double[4];
    }

    private Point2d GetStartLocation(Member member)
    {
        var planarAssembly = member.Assembly as IPlanarAssembly;
        if (planarAssembly == null)
        {
            throw new ArgumentException("Member must be in a planar assembly to get it's 2D location");
        }

        var axis = member.Axis;
        // The start is projected onto the member's middle-justified plane at parameter 0, then
        // taken into the assembly plane's 2D coordinates; GetEndLocation uses parameter 1.
        var justifiedPlane = member.GetPlane(YJustification.Middle, 0);

        return justifiedPlane.Project(axis.Start).To2d(planarAssembly.Plane);
    }

    private Point2d GetEndLocation(Member member)
    {
        var planarAssembly = member.Assembly as IPlanarAssembly;
        if (planarAssembly == null)
        {
            throw new ArgumentException("Member must be in a planar assembly to get it's 2D location");
        }

        var axis = member.Axis;
        var justifiedPlane = member.GetPlane(YJustification.Middle, 1);

        return justifiedPlane.Project(axis.End).To2d(planarAssembly.Plane);
    }

    protected virtual bool LabelIsNormal(Member member)
    {
        // If it's not in a planar assembly there is no normal label
        if(member.Assembly is not IPlanarAssembly planarAssembly)
        {
            return true;
        }

        var assemblyPlaneNormal = planarAssembly.Plane.Z.Normalized(); ;

        var memberAxis = member.Axis;
        var memberAxisNormal = memberAxis.NormalAt(0);
        var memberAxisDirection = memberAxis.DirectionAtParameter(0);
        // Crosses the axis direction with the axis normal at the start. A positive dot with the
        // assembly plane's Z gives the normal label; zero or negative gives the inverse.
        var predictedAssemblyDirection = memberAxisDirection.Cross(memberAxisNormal).Normalized();
        var labelDirectionDotProduct = predictedAssemblyDirection.Dot(assemblyPlaneNormal);

        return labelDirectionDotProduct > 0;
    }


    /// <summary>
    /// Equality compares the location text, so locations that round to the same three decimals
    /// count as duplicates. Unchecked lets the hash wrap on overflow.
    /// </summary>
    private class OperationData(string name, string locationAlongMember)
    {
        public string Name { get; } = name;
        public string LocationAlongMember { get; } = locationAlongMember;

        public override bool Equals(object? obj)
        {
            if (obj is not OperationData data)
                return false;

            return
                Name == data.Name &&
                LocationAlongMember == data.LocationAlongMember;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (Name?.GetHashCode() ?? 0);
                hash = hash * 23 + (LocationAlongMember?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}
