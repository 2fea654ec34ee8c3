/*
 * Builds a Structure holding one Frame from CSV lines, leaving header and component parsing to
 * subclasses. Import reads the header and then the components, gives every component an axis, and
 * creates Quantity members per component in context units. It then wraps the members in a frame at
 * FrameLocation and regenerates the structure. Each member gets the closest entry in MemberTypes
 * by size, thickness and section, and its CSV operations become punches placed at a normalized
 * position along the member.
 */
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Structures;
using RenraNex.Stud.MemberTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.IO.Import.Csv;

public abstract class StudCsvImporter
{
    #region Public methods
    public Plane FrameLocation { get; set; }
    public IEnumerable<IMemberType> MemberTypes { get; set; }
    public LengthUnits ContextUnits { get; set; }

    public StudCsvImporter(Plane frameLocation, IEnumerable<IMemberType> memberTypes, LengthUnits contextUnits)
    {
        FrameLocation = frameLocation;
        MemberTypes = memberTypes;
        ContextUnits = contextUnits;
    }

    public Structure ImportFromFile(string filePath)
    {
        string[] csvLines = GetCsvLines(filePath);
        return Import(csvLines);
    }

    public Structure ImportFromString(string csv)
    {
        // Splits on any line ending and drops blank lines, so blank lines never reach the header
        // or component parsers.
        string[] csvLines = csv.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
        return Import(csvLines);
    }
    #endregion

    #region Private methods
    private Structure Import(IEnumerable<string> csvLines)
    {
        var header = GetHeader(csvLines);
        var components = GetComponents(csvLines);
        if (components.Count == 0) throw new Exception("Could not parse any components from csv.");
        // Every component must have an axis before members are created, because GetAxis3d
        // duplicates the component's axis.
        EnsureAxesForAllComponents(components, header.CsvUnits);
        // A Quantity of 0 yields no members for that component; each copy becomes its own member
        // on the same axis.
        var members = components.SelectMany(component =>
                Enumerable.Range(0, component.Quantity).Select(_ => CreateMember(component, header.CsvUnits)))
            .ToList();

        // The frame and its members refer to each other by id: the frame lists the member ids, and
        // each member gets the frame id as its AssemblyId.
        var frame = new Frame(FrameLocation.Duplicate())
        {
            Name = header.Name,
            MemberIds = members.Select(m => m.Id).ToList()
        };
        foreach (var member in members)
        {
            member.AssemblyId = frame.Id;
        }

        var structure = new Structure(members, members.Select(m => m.MemberTypeId).Distinct(), [], [])
        {
            Name = header.Name,
            Assemblies = new Table<IAssembly>([frame])
        };
        structure.Regenerate();
        return structure;
    }

    private string[] GetCsvLines(string filePath)
    {
        var lines = new string[0];
        try
        {
            // Read all lines from the CSV file
            lines = System.IO.File.ReadAllLines(filePath);
        }
        catch (Exception ex)
        {
            // The error is only written to the console; the empty array that is returned leads
            // Import to throw because no components were found.
            Console.WriteLine("Error reading CSV file: " + ex.Message);
        }
        return lines;
    }

    private Member CreateMember(StudCsvComponent component, LengthUnits csvLengthUnits)
    {
        var axis3d = GetAxis3d(component, csvLengthUnits);
        var memberType = GetMemberType(component);
        var member = new Member(axis3d, component.Name, GetNormal(component, axis3d))
        {
            MemberType = memberType,
            XJustification = XJustification.Center,
            YJustification = YJustification.Middle
        };

        foreach (var (opFabricationName, opLocation) in component.Operations)
        {
            if (TryGetOperationType(memberType, opFabricationName, out var operationType) ||
                operationType == null)
            {
                // Operation locations are in CSV units. They are converted to context units and
                // divided by the member length, which is in context units after the axis is scaled.
                var operation = new Machine1dPunch(operationType,
                    LengthUnitHelpers.ConvertLength(opLocation, csvLengthUnits, ContextUnits) / member.Length,
                    OperationSource.User, Guid.Empty);
                // Example: a location of 12 in an inch CSV, with millimeter context units, on a
                // 2438.4 mm member gives 304.8 / 2438.4 = 0.125.
                member.Operations.Add(operation);
            }
        }

        // FinalizeDetails runs after the operations are added, so the member it receives already
        // holds them.
        member.MemberType.FinalizeDetails(member);
        return member;
    }

    private void EnsureAxesForAllComponents(
        IEnumerable<StudCsvComponent> components,
        LengthUnits csvLengthUnits)
    {
        // Components without axes are stacked as vertical lines to the right of the placed ones, 6
        // inches apart in CSV units.
        var nullAxesComponents = components.Where(c => c.Axis == null).ToList();
        if (!nullAxesComponents.Any()) return;

        // Find the maximum x value
        var maximumX = 0d;
        // With millimeter CSV units the spacing is 152.4; if the placed axes reach x = 1000, the
        // first generated axis is at 1152.4 and the second at 1304.8. With no placed axes, the
        // first generated axis sits on x = 0.
        var offsetDistanceScaled = LengthUnitHelpers.ConvertLength(6, LengthUnits.Inches, csvLengthUnits);
        var nonNullAxesComponents = components.Where(c => c.Axis != null);
        if (nonNullAxesComponents.Any())
        {
            maximumX = Rectangle2d
                .CreateBoundingRectangle(nonNullAxesComponents.Select(c => c.Axis), Vector2d.WorldX).U.Max
                + offsetDistanceScaled;
        }

        // Create straight line axes at an offset position
        for (int i = 0; i < nullAxesComponents.Count; i++)
        {
            var component = nullAxesComponents[i];
            var offset = maximumX + i * offsetDistanceScaled;
            component.Axis = new Line2d(new Point2d(offset, 0), new Point2d(offset, component.Length));
        }
    }

    private bool TryGetOperationType(
        IMemberType memberType,
        string opFabricationName,
        out IMachine1dPunchType? operationType)
    {
        if (memberType.Machine is not IPunchMachine1d punchMachine) {
            operationType = null; 
            return false; 
        }
        // Matching is by FabricationName, ignoring case, and the first match wins if names repeat.
        operationType = punchMachine.Operations.FirstOrDefault(op => op.FabricationName.Equals(
                opFabricationName,
                System.StringComparison.InvariantCultureIgnoreCase));
        return operationType != null;
    }

    private Line GetAxis3d(StudCsvComponent component, LengthUnits csvLengthUnits)
    {
        // The axis is scaled in frame coordinates and then placed on the frame plane, so the frame
        // location itself is not scaled.
        var axis2d = component.Axis.Duplicate();
        // For an inch CSV in a millimeter context the factor is 25.4, so a 96-unit axis becomes
        // 2438.4.
        axis2d.Transform(Transform2d.CreateScale(LengthUnitHelpers.GetConversionFactor(csvLengthUnits, ContextUnits)));
        var axis3d = (axis2d.To3d(FrameLocation));
        return axis3d;
    }

    private Vector3d GetNormal(StudCsvComponent component, Line axis)
    {
        // The normal is perpendicular to both the frame's Z axis and the member axis.
        var normal = FrameLocation.Z.Normalized().Cross(axis.Direction.Normalized());
        // Any label direction that contains i or I, such as "INV", flips the normal; "NRM", the
        // default, does not.
        if (component.LabelDirection.ToLowerInvariant().Contains('i')) normal = normal.Reverse();
        return normal;
    }

    private IMemberType GetMemberType(StudCsvComponent component)
    {
        // OrderBy is stable, so on a tie the type listed first wins; an empty MemberTypes makes
        // First throw.
        return MemberTypes.OrderBy(mt => GetDifference(component, mt)).First();
    }

    /// <summary>
    /// The score is the sum of the absolute differences in width, height and, where the type has
    /// one, material thickness, plus 1000 for a section mismatch. So a type 3 units wider with the
    /// right section (score 3) beats an exact-size type with the wrong section (score 1000).
    /// </summary>
    private double GetDifference(StudCsvComponent component, IMemberType type)
    {
        double difference = 0;
        difference += Math.Abs(type.Width - component.Width);
        difference += Math.Abs(type.Height - component.Height);
        if (type is IHasMaterialThickness thicknessType)
            difference += Math.Abs(thicknessType.MaterialThickness - component.MaterialThickness);
        if (type is StudMemberType studType)
        {
            // If the component's Section is null, as with version 1 Howick rows, any stud type
            // with a non-null Section gets the penalty.
            if (studType.Section != component.Section) difference += 1000;
        }
        return difference;
    }

    protected abstract List<StudCsvComponent> GetComponents(IEnumerable<string> csvLines);
    protected abstract IStudCsvHeader GetHeader(IEnumerable<string> csvLines);
    #endregion
}
