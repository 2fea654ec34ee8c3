/*
 * Immutable records describe a framing job as nested data: the job holds units, envelope and stick
 * references, a drawn date and its plans. Each plan lists frames, and each frame carries an
 * envelope polyline, sticks and tool actions. Each stick has endpoints, a gauge, a flip flag and a
 * profile.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry.Units;

namespace RenraNex.Stud.IO.FrameCad.Spec;

public sealed record FrameCadXmlSpec
{
  public required string       Name         { get; init; }
  /// <summary>
  /// Defaults to a space wrapped in double quotes rather than an empty string, and Client uses the
  /// same default.
  /// </summary>
  public          string       JobNumber    { get; init; } = "\" \"";
  public          string       Client       { get; init; } = "\" \"";
  public required XmlUnits     Units        { get; init; }
  public required EnvelopeRef  EnvelopeRef  { get; init; }
  public required StickRef     StickRef     { get; init; }
  public required DateTime     DateDrawn    { get; init; }
  public required List<PlanSpec> Plans      { get; init; }
}

public sealed record PlanSpec
{
  public required string              Name   { get; init; }
  public required IReadOnlyList<FrameSpec> Frames { get; init; }
}

public sealed record FrameSpec
{
  public required string                 Name       { get; init; }
  public required FrameType              Type       { get; init; }
  /// <summary>
  /// Nullable, so null means the frame was given no elevation.
  /// </summary>
  public          double?                Elevation  { get; init; }
  public required STUDIO.Core.Geometry.Polyline Envelope   { get; init; }
  public required IReadOnlyList<StickSpec> Sticks   { get; init; }
  public required IReadOnlyList<ToolActionSpec> Tools   { get; init; }
}

public sealed record StickSpec
{
  public required string Name { get; init; }
  /// <summary>
  /// Defaults to StickType.Stud. Gauge is not required and stays 0 when left unset.
  /// </summary>
  public StickType Type  { get; init; } = StickType.Stud;
  public double    Gauge { get; init; }
  public required STUDIO.Core.Geometry.Point3d Start { get; init; }
  public required STUDIO.Core.Geometry.Point3d End   { get; init; }
  public required bool Flipped { get; init; }
  public required StickProfile Profile { get; init; }
}

/// <summary>
/// Positional record holding the web size, flange and lip sizes for each side, and the shape. It
/// compares by value.
/// </summary>
public sealed record StickProfile(double Web, double LeftFlange, double RightFlange, double LeftLip, double RightLip, StickShape Shape);
