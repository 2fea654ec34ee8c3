/*
 * Groups the target and source length units with a numeric tolerance into one immutable record.
 */
namespace RenraNex.Stud.IO.FrameCad.Xml.Abstractions;

public sealed record XmlIoOptions(STUDIO.Core.Geometry.Units.LengthUnits TargetUnits
                                  , STUDIO.Core.Geometry.Units.LengthUnits SourceUnits
                                  , double                                 Tolerance);
