using System.Collections.Generic;
using RenraNex.IO.Export;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.Machines;

/// <summary>
/// A punch block is a named set of punches.
/// </summary>
/// <param name="Punches">The punch types that make up the block.</param>
/// <param name="LengthUnits">The units the punches are defined in.</param>
public record PunchBlock(string Name, List<IMachine1dPunchType> Punches, LengthUnits LengthUnits = default);

/// <summary>
/// A machine setup is a construct that mimics the UI that is responsible for setting up a machine.
/// This decouples the logic for the GUI and allows the backing model for the UI to be a reasponsibility
/// of the templating implementation.
/// </summary>
public record MachineSetup(
    string Name,
    double WebWidth,
    double FlangeHeight,
    double LipWidth,
    List<BlockSetup> BlockSetups,
    List<ProfileSpec> Profiles,
    List<Gauge> Gauges,
    IMemberExporter MemberExporter,
    AttributeCollection Attributes = null);

/// <summary>
/// A block setup is a collection of punch blocks. The machine setup is associated with block setups,
/// and the block setups are associated with punch blocks.
/// </summary>
/// <param name="PunchBlocks">A string id that refernces punch block name.</param>
public record BlockSetup(string Name, bool IsDefault, List<string> PunchBlocks, AttributeCollection Attributes = null);

/// <summary>
/// A profile that a machine offers, optionally with its own designation and attributes.
/// </summary>
public record ProfileSpec(StudSection Section, string Designation = null, AttributeCollection Attributes = null)
{
    /// <summary>
    /// These dimensions are optional; null means this spec does not set the value itself.
    /// </summary>
    public double? Width { get; init; }
    public double? FlangeHeight { get; init; }
    public double? LipWidth { get; init; }
}
